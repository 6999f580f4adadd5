/*
 * Lets one object at a time heal on the bed. A request from an object that has a
 * NurseBedInteractor is accepted only while the bed is free. A coroutine then raises
 * OnHealingStarted, waits DurationUntilHealDone seconds, tells the interactor it has finished,
 * frees the bed and raises OnHealingOver. Dead only notifies the current interactor and does not
 * free the bed.
 */
using PrisonGlobals;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class NurseBed : MonoBehaviour
{
    NurseBedInteractor Interactor;
    public float DurationUntilHealDone = 5;

    private bool BedInUse;

    public UnityEvent_Float OnHealingStarted;
    public UnityEvent OnHealingOver;

    public void UseBedRequest(GameObject _gameObject)
    {
        // Objects without the component are ignored, with no reply.
        NurseBedInteractor _interactor = _gameObject.GetComponent<NurseBedInteractor>();
        if (_interactor != null)
        {
            if (!BedInUse)
            {
                Interactor = _interactor;
                Debug.Log("ok iterakce s bed je povolena");
                Interactor.BedUsageAccepted(gameObject.transform);
                // The coroutine runs up to its first wait before this call returns, so BedInUse is
                // already true for the next request.
                StartCoroutine("HealingInProgress");
            }
            else
            {
                _interactor.BedUsageRejected();
            }
        }
    }

    IEnumerator HealingInProgress() {
        OnHealingStarted.Invoke(DurationUntilHealDone);
        BedInUse = true;
        yield return new WaitForSeconds(DurationUntilHealDone);
        // Also covers an interactor whose object was destroyed during the wait, because Unity's
        // equality treats destroyed objects as null.
        if (Interactor != null)
        {
            Interactor.BedHealingFinished();
        }
        Interactor = null;
        BedInUse = false;
        OnHealingOver.Invoke();
    }
    public void Dead()
    {
        if (Interactor != null)
        {
            Interactor.BedDestroyed();
        }
    }
}
