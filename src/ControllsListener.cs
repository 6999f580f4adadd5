/*
 * Turns one Rewired player's input into UnityEvents each frame: button down and up events, one of
 * eight direction events, the raw X and Y axis values, and an idle event. The Rewired player is
 * looked up from ControllingPlayer, and Update retries that lookup on each frame until it
 * succeeds. EnableControls and EnableMove gate the checks in GetInput. IsInIdle is shared by those
 * gates and the rest branch, so OnIdle fires once when input goes idle, not on every idle frame.
 */
using Rewired;
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;
using UnityEngine.Events;
using PrisonGlobals;

public class ControllsListener : MonoBehaviour
{
    /// <summary>
    /// Rewired reference
    /// </summary>
    Player RewiredPlayer;

    public UnityEvent OnButtonClicked_1;
    public UnityEvent OnButtonClicked_A;
    public UnityEvent OnButtonClicked_B;
    public UnityEvent_Int OnButtonClicked_A_PlayerId;

    public UnityEvent OnIdle;
    /// <summary>
    /// Set when OnIdle fires and cleared by any movement reading, so idle is reported once per rest
    /// period.
    /// </summary>
    bool IsInIdle = false;

    public UnityEvent OnMoveUp;
    public UnityEvent OnMoveDown;
    public UnityEvent OnMoveLeft;
    public UnityEvent OnMoveRight;
    public UnityEvent OnMoveLeftUp;
    public UnityEvent OnMoveLeftDown;
    public UnityEvent OnMoveRightUp;
    public UnityEvent OnMoveRightDown;

    public UnityEvent_Float OnAxisX;
    public UnityEvent_Float OnAxisY;

    public UnityEvent OnButtonUp_1;
    public UnityEvent OnButtonUp_A;
    public UnityEvent OnButtonUp_B;

    bool ControlsEnabled = true;
    bool MoveEnabled = true;
    /// <summary>
    /// -1 means no player, and Update only retries the lookup when the value is not -1.
    /// </summary>
    public int ControllingPlayer = -1;
    public bool AutoIdleIfJoystickInRest = true;

    public void SetControllingPlayer(int _controllingPlayer)
    {
        ControllingPlayer = _controllingPlayer;
        // If GetPlayer gives null, Update calls this again next frame with the same id.
        RewiredPlayer = ReInput.players.GetPlayer(ControllingPlayer);
    }

    public void SetAutoIdle(bool _enabled)
    {
        AutoIdleIfJoystickInRest = _enabled;
    }

    // Update is called once per frame
    void Update()
    {
        if(RewiredPlayer != null)
        {
            GetInput();
        }
        else if(ControllingPlayer != -1)
        {
            SetControllingPlayer(ControllingPlayer);
        }
    }

    public void EnableControls(bool _enable)
    {
        ControlsEnabled = _enable;
    }

    public void EnableMove(bool _enable)
    {
        MoveEnabled = _enable;
    }

    void GetInput()
    {
        // With controls off nothing is read, not even button releases, and OnIdle fires only on
        // the first disabled frame.
        if(ControlsEnabled == false)
        {
            if(IsInIdle == false)
            {
                OnIdle.Invoke();
            }

            IsInIdle = true;
            return;
        }

        if(RewiredPlayer.GetButtonUp("Action"))
        {
            OnButtonUp_A.Invoke();
        }

        if(RewiredPlayer.GetButtonDown("Action"))
        {
            OnButtonClicked_A.Invoke();
            OnButtonClicked_A_PlayerId.Invoke(ControllingPlayer);
        }

        // With movement off, the Action button above still works, but Knife, Shoot and movement
        // are skipped.
        if(MoveEnabled == false)
        {
            if(IsInIdle == false)
            {
                OnIdle.Invoke();
            }

            IsInIdle = true;
            return;
        }

       
        if(RewiredPlayer.GetButtonDown("Knife"))
        {
            OnButtonClicked_B.Invoke();
        }

        if (RewiredPlayer.GetButtonDown("Shoot"))
        {
            OnButtonClicked_1.Invoke();
        }


        if (RewiredPlayer.GetButtonUp("Knife"))
        {
            OnButtonUp_B.Invoke();
        }

        if (RewiredPlayer.GetButtonUp("Shoot"))
        {
            OnButtonUp_1.Invoke();
        }


        // A diagonal needs both of its components above 0.2; e.g. left 0.5 with up 0.1 falls to
        // the single-direction branch, where left wins as the largest.
        float _joystickThresold = 0.2f;

        float _left = RewiredPlayer.GetAxis("MoveLEFT");
        float _right = RewiredPlayer.GetAxis("MoveRIGHT");
        float _up = RewiredPlayer.GetAxis("MoveUP");
        float _down = RewiredPlayer.GetAxis("MoveDOWN");

        // Any nonzero reading, even one below the threshold, counts as movement: it clears
        // IsInIdle and sends the axis values.
        if(_left > 0 || 
            _right > 0 ||
            _up > 0 ||
            _down > 0 ||
            Mathf.Abs(RewiredPlayer.GetAxis("MoveX")) > 0 ||
            Mathf.Abs(RewiredPlayer.GetAxis("MoveY")) > 0)
        {
            IsInIdle = false;

           // Diagonals are tried in the order left-up, left-down, right-down, right-up, so when
           // three directions pass the threshold the first matching pair wins.
           if(_left > _joystickThresold
                && _up > _joystickThresold)
            {
                OnMoveLeftUp.Invoke();
            }

            else if (_left > _joystickThresold
                && _down > _joystickThresold)
            {
                OnMoveLeftDown.Invoke();
            }

            else if (_right > _joystickThresold
                && _down > _joystickThresold)
            {
                OnMoveRightDown.Invoke();
            }

            else if (_right > _joystickThresold
                && _up > _joystickThresold)
            {
                OnMoveRightUp.Invoke();
            }
            else
            {
                // The comparisons are strict, so a tie for the largest value, e.g. up 0.1 and
                // right 0.1, fires no single-direction event.
                if (_down > _left && _down > _up && _down > _right)
                {
                    OnMoveDown.Invoke();
                }

                else if (_up > _left && _up > _down && _up > _right)
                {
                    OnMoveUp.Invoke();
                }

                else if (_right > _left && _right > _up && _right > _down)
                {
                    OnMoveRight.Invoke();
                }

                else if (_left > _right && _left > _up && _left > _down)
                {
                    OnMoveLeft.Invoke();
                }
            }
            // MoveX and MoveY are sent on every moving frame, even when no direction event fired.
            OnAxisX.Invoke(RewiredPlayer.GetAxis("MoveX"));
            OnAxisY.Invoke(RewiredPlayer.GetAxis("MoveY"));
        }
        else
        {
            // With auto idle off, rest never fires OnIdle here; only the disabled gates above can.
            if(IsInIdle == false && AutoIdleIfJoystickInRest)
            {
                IsInIdle = true;
                OnIdle.Invoke();
            }
        }
    }
}
