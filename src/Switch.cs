/*
 * Drives a two-state switch whose changes happen after configurable delays. TriggerSwitch toggles
 * and SetSwitch asks for a given state, but neither changes the state at once; each starts a timed
 * coroutine. The PreparingToTurnOn and PreparingToTurnOff flags block a second request for the
 * same change while one is pending. UpdateSprite keeps the renderer in step with IsOn after every
 * change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class Switch : MonoBehaviour {
    public Sprite SwitchOn_Sprite;
    public Sprite SwitchOff_Sprite;
    public SpriteRenderer Switch_Renderer;

    public float DelayBeforeTurningOn;
    public float DelayBeforeTurningOff;

    private bool PreparingToTurnOn;
    private bool PreparingToTurnOff;

    public GameObject PreparingParticle;

    private bool IsOn;
    public bool StartingAsOn;

    public UnityEvent OnSwitchOn;
    public UnityEvent OnSwitchOff;

    public void Start()
    {
        if(StartingAsOn)
        {
            IsOn = true;
        }
        UpdateSprite();
    }

    private void UpdateSprite()
    {
        if(IsOn)
        {
            Switch_Renderer.sprite = SwitchOn_Sprite;
        }
        else
        {
            Switch_Renderer.sprite = SwitchOff_Sprite;
        }
    }

    // when the switch is triggered - this function verifies if the switch is already on or is about to have been turned on
    public void TriggerSwitch()
    {
        // While a turn-on is pending, IsOn is still false, so neither branch matches and the call
        // does nothing.
        if(!PreparingToTurnOn && !IsOn)
        {
            StartCoroutine("DelayBeforeTurningOnEnum");
        }
        else if(!PreparingToTurnOff && IsOn) 
        {
            StartCoroutine("DelayBeforeTurningOffEnum");
        }
    }

    public void SetSwitch(bool _turnOn)
    {
        if(_turnOn)
        {
            if(!PreparingToTurnOn && !IsOn)
            {
                StartCoroutine("DelayBeforeTurningOnEnum");
            }
        }
        else if(!_turnOn && !PreparingToTurnOff && IsOn)
        {
            StartCoroutine("DelayBeforeTurningOffEnum");
        }
    }

    // this turns the switch on
    private IEnumerator DelayBeforeTurningOnEnum()
    {
        PreparingToTurnOn = true;

        if(PreparingParticle != null)
        {
            PreparingParticle.SetActive(true);
        }

        yield return new WaitForSeconds(DelayBeforeTurningOn);            
        // OnSwitchOn is raised before IsOn and the sprite change, while turning off raises its
        // event after them.
        OnSwitchOn.Invoke();
        PreparingToTurnOn = false;

        if(PreparingParticle != null)
        {
            PreparingParticle.SetActive(false);
        }

        IsOn = true;
        UpdateSprite();

        // A positive off delay makes the switch turn itself back off. For example, with delays of
        // 2 and 3 seconds, it turns on 2 seconds after the trigger and off 3 seconds later.
        if(DelayBeforeTurningOff > 0)
            StartCoroutine("DelayBeforeTurningOffEnum");
    }

    private IEnumerator DelayBeforeTurningOffEnum()
    {
        PreparingToTurnOff = true;

        yield return new WaitForSeconds(DelayBeforeTurningOff);
        PreparingToTurnOff = false;

        IsOn = false;
        UpdateSprite();
        OnSwitchOff.Invoke();
    }
}
