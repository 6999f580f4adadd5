/*
 * Relays incoming damage and the attacking player's id to OnDamageRecieved without checking or
 * changing either value.
 */
using UnityEngine;

public class DamageReciever : MonoBehaviour
{
    public PrisonGlobals.UnityEvent_FloatInt OnDamageRecieved;

    public void RecieveDamage(float _damage, int _playerId)
    {
        OnDamageRecieved.Invoke(_damage, _playerId);
    }
}
