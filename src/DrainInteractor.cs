/*
 * Moves its object between drains. When a drain accepts it, it asks Drains for another drain
 * through GetRandomOtheDrain and sends that drain's transform as the new position. It then sends
 * the used drain's transform as the old position.
 */
using UnityEngine;
using PrisonGlobals;

public class DrainInteractor : MonoBehaviour
{
    public DrainSet Drains;

    public UnityEvent_Transform OnDrainUseAccepted_NewPosition;
    public UnityEvent_Transform OnDrainUseAccepted_OldPosition;
    public UnityEngine.Events.UnityEvent OnDrainDestroyed;

    public void DrainUseAccepted(Drain _drainUsed)
    {
        Debug.Log("deain 2");

        if (_drainUsed != null)
        {
            Debug.Log("deain 3");
            OnDrainUseAccepted_NewPosition.Invoke(Drains.GetRandomOtheDrain(_drainUsed).transform);
            OnDrainUseAccepted_OldPosition.Invoke(_drainUsed.transform);
        }
    }

    public void DrainDestroyed()
    {
        OnDrainDestroyed.Invoke();
    }

}
