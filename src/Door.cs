/*
 * Two-state door. Open and Close play their clip and fire their event only when the state actually
 * changes, so repeated calls do nothing. ToggleDoor picks whichever of the two applies. Start sets
 * IsOpened to false whatever it held before.
 */
using UnityEngine;
using UnityEngine.Events;

public class Door : MonoBehaviour
{
    [HideInInspector]
    public bool IsOpened;

    public string OpenDoorAnimName;
    public string CloseDoorAnimName;

    public Animation Anim;

    public UnityEvent OnDoorOpened;

    public UnityEvent OnDoorClosed;
    // Use this for initialization
    void Start()
    {
        IsOpened = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ToggleDoor()
    {
        if (IsOpened)
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    public void Open()
    {
        if (!IsOpened)
        {
            IsOpened = true;

            Anim.Play(OpenDoorAnimName);

            OnDoorOpened.Invoke();
        }
    }

    public void Close()
    {
        if (IsOpened)
        {
            IsOpened = false;

            Anim.Play(CloseDoorAnimName);

            OnDoorClosed.Invoke();
        }
    }

}
