/*
 * Forwards a trigger to the OnTriggerShooter subscriber, passing itself; without a subscriber only
 * the log runs.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {

	public Movable MovableParent;


	public System.Action<Shooter> OnTriggerShooter;

	public void TriggerShooter()
	{
    Debug.Log("shootAA");
		if (OnTriggerShooter != null)
		{
			OnTriggerShooter(this);
		}
	}
}
