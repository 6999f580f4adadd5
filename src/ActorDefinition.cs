/*
 * Holds two flags for one kind of character; both are false by default.
 */
using UnityEngine;

public class ActorDefinition : ScriptableObject
{
    public bool IsHuntableByCopsForShooting;
    public bool WhenThisActorIsStillAliveGameCanGoOn;
}
