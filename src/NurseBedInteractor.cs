/*
 * Turns each call from a bed into an inspector-wired UnityEvent: acceptance passes on the bed's
 * transform, while rejection, finished healing and bed destruction carry no data.
 */
using PrisonGlobals;
using UnityEngine;
using UnityEngine.Events;

public class NurseBedInteractor : MonoBehaviour {


    public UnityEvent_Transform OnBedUseAccepted;
    public UnityEvent OnBedUseRejected;
    public UnityEvent OnBedHealingFinished;
    public UnityEvent OnBedDestroyed;
  

    public void BedUsageAccepted(Transform _transform) {
        OnBedUseAccepted.Invoke(_transform);

    }
    public void BedUsageRejected()
    {
        OnBedUseRejected.Invoke();

    }

    public void BedHealingFinished()
    {
        OnBedHealingFinished.Invoke();
    }
    public void BedDestroyed()
    {
        OnBedDestroyed.Invoke();
    }
}
