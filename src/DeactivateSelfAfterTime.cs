/*
 * Switches its own GameObject off Delay seconds after each enable or after a Deactivate call,
 * which both start the same coroutine.
 */
using UnityEngine;
using System.Collections;

public class DeactivateSelfAfterTime : MonoBehaviour
{
    public float Delay = 1f;

    public void OnEnable()
    {
        StartCoroutine("WaitAndDeactivate");
    }

    public void Deactivate()
    {
        StartCoroutine("WaitAndDeactivate");
    }

    IEnumerator WaitAndDeactivate()
    {
        yield return new WaitForSeconds(Delay);

        // Deactivating the object stops its coroutines, so each later enable starts a fresh
        // countdown.
        gameObject.SetActive(false);
    }

}
