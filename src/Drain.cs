/*
 * Keeps itself in the shared DrainSet while enabled. UseDrainRequest hands the drain to a
 * requester only if it has a DrainInteractor, which then handles the move.
 */
using UnityEngine;

public class Drain : MonoBehaviour
{
    public DrainSet DrainSet;
    DrainInteractor Interactor;

    public UnityEngine.Events.UnityEvent OnDrainUsed;

    public void OnEnable()
    {
        DrainSet.Add(this);
    }

    public void OnDisable()
    {
        DrainSet.Remove(this);
    }

    public void UseDrainRequest(GameObject _gameObject)
    {
        // Keeps the last requester's interactor, or null when the requester has none.
        Interactor = _gameObject.GetComponent<DrainInteractor>();

        Debug.Log("deain x");

        if (Interactor != null)
        {
            Debug.Log("deain 1");
            Interactor.DrainUseAccepted(this);
        }
    }
}
