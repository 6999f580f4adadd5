/*
 * Draws a sprite bar whose x scale, or x and y scale together when TweenUniformly is set, follows
 * CurrentValue as a fraction of MaxValue. It can also animate that scale linearly from full to
 * zero or from zero to full. Start records the sprite's starting x scale as the full size, and the
 * CurrentValue setter scales against it while showing or hiding ModelGO. Tween kills any tween
 * still running, sets the start value, shows ModelGO and starts the scale tween, whose completion
 * calls TweenFinished to set the end value and hide ModelGO. Start must run before CurrentValue or
 * Tween is used, because the full size stays 0 until then.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// used to display Value increasing status / Value decreasing status
/// </summary>
public class MyProgressBar : MonoBehaviour
{
    public GameObject ModelGO;
    public SpriteRenderer Progress_Sprite;
    public bool TweenUniformly;
    public bool TweenToZero = true;
    /// <summary>
    /// Value that maps to the full recorded scale; CurrentValue is read as a fraction of it.
    /// </summary>
    public float maxValue = 1;

    public float MaxValue
    {
        get
        {
            return maxValue;
        }

        set
        {
            maxValue = value;
        }
    }



    /// <summary>
    /// The sprite's x scale when Start ran, used as the scale at full value; in uniform mode it is
    /// also used for the y scale.
    /// </summary>
    private float ProgressMaxSize;
    /// <summary>
    /// Kept so that a new Tween call can kill it and TweenFinished can check whether it still runs.
    /// </summary>
    private Tweener tween;

    private float currentValue;
    public float CurrentValue
    {
        get
        {
            return currentValue;
        }
        set
        {
            currentValue = value;
            // Both steps reduce to currentValue / MaxValue: with MaxValue 4 and a value of 1, 100
            // / 4 = 25, then 25 * 1 / 100 = 0.25 of the full scale.
            float progress = 100f / MaxValue;
            progress = (progress * currentValue) / 100f;
            // When draining, the bar shows only strictly between 0 and MaxValue, so it is hidden
            // both empty and full; when filling, it shows at any value below MaxValue.
            if (TweenToZero)
            {
               
                ModelGO.SetActive(MaxValue> currentValue && currentValue > 0);
            }
            else
            {
                ModelGO.SetActive(currentValue < MaxValue );
            }

            if (!TweenUniformly)
            {
                Progress_Sprite.transform.localScale = new Vector3(ProgressMaxSize * progress, Progress_Sprite.transform.localScale.y, Progress_Sprite.transform.localScale.z);
            }
            else
            {
                // x and y both take the size recorded from x, so a sprite that started non-square
                // becomes square here.
                Progress_Sprite.transform.localScale = new Vector3(ProgressMaxSize * progress, ProgressMaxSize * progress,  Progress_Sprite.transform.localScale.z);
            }
        }
    }
    private void Start()
    {
        ProgressMaxSize = Progress_Sprite.transform.localScale.x;
    }

    public void Tween(float _duration)
    {
        Debug.Log("Ok Progress tween stargted: duration:  "+ _duration.ToString());
        // A tween still running is dropped without its callback, so it cannot end the new one.
        if (tween != null)
        {
            tween.Kill();
        }
        if (TweenToZero)
        {
            // Setting the start value first also updates the scale before the tween takes over.
            CurrentValue = MaxValue;
            if (TweenUniformly)
            {
                // The float overload of DOScale drives z to the end value too, not just x and y.
                tween = Progress_Sprite.transform.DOScale(0f, _duration).SetEase(Ease.Linear).OnComplete(TweenFinished);
            }
            else
            {
                tween = Progress_Sprite.transform.DOScaleX(0f, _duration).SetEase(Ease.Linear).OnComplete(TweenFinished);
            }
            
        }
        else
        {
            CurrentValue = 0;
            if (TweenUniformly)
            {
                tween = Progress_Sprite.transform.DOScale(ProgressMaxSize, _duration).SetEase(Ease.Linear).OnComplete(TweenFinished);
            }
            else
            {
                tween = Progress_Sprite.transform.DOScaleX(ProgressMaxSize, _duration).SetEase(Ease.Linear).OnComplete(TweenFinished);
            }
        }
        // Needed after the start value is set, because the setter hides ModelGO when CurrentValue
        // equals MaxValue in draining mode.
        ModelGO.SetActive(true);

        // Restarts tweens whose target is the sprite renderer itself; the scale tween targets its
        // transform, so that tween is not affected.
        Progress_Sprite.DORestart(true);
    }
    /// <summary>
    /// Reached through the tween's OnComplete or by a direct call; if the tween still plays, it is
    /// jumped to its end instead of running the finishing steps here.
    /// </summary>
    public void TweenFinished()
    {
        if (tween.IsPlaying())
        {
            tween.Complete();
        }
        else
        {
            Debug.Log("Ok Progress tween finished");
            if (TweenToZero)
            {
                CurrentValue =0;

            }
            else
            {
                CurrentValue = MaxValue;

            }
            // Hides the bar in both modes, whatever the setter just decided.
            ModelGO.SetActive(false);
        }

    }
}
