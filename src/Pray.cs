/*
 * A target that can be switched on and off. It sits in PraysSet while the component is enabled,
 * and it reports a kill through OnPrayKilled only while IsEnabled is true. The IsEnabled setter
 * shows or hides the icon and raises OnEnabled or OnDisabled on every assignment, even when the
 * value does not change. Start applies EnabledUponStartup, so one of the two events fires at
 * startup.
 */
using RoboRyanTron.Unite2017.Events;
using RoboRyanTron.Unite2017.Sets;
using RoboRyanTron.Unite2017.Variables;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Pray : MonoBehaviour {


    public bool EnabledUponStartup;
    public PraySet PraysSet;
    public GameObject PrayIcon;
    /// <summary>
    /// Separate from Unity's component enabled state, which only controls membership of the set.
    /// </summary>
    private bool isEnabled;

    public UnityEvent OnEnabled;
    public UnityEvent OnDisabled;

    public GameEvent_Int OnPrayKilled;

    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }

        set
        {
            isEnabled = value;
            PrayIcon.SetActive(value);
            if (isEnabled)
            {
                OnEnabled.Invoke();
            }
            else
            {
                OnDisabled.Invoke();
            }
        }
    }

    /// <summary>
    /// Unity runs OnEnable before Start, so the object is in the set before its IsEnabled state is
    /// first applied.
    /// </summary>
    public void OnEnable()
    {
        PraysSet.Add(this);
    }
    public void OnDisable()
    {
        PraysSet.Remove(this);
    }
    void Start () {
        IsEnabled = EnabledUponStartup;
	}

    public void PrayKilled(int _killerPlayerId)
    {
        if (IsEnabled)
        {
            // Passes on the killer's player id; kills of a disabled target are dropped silently.
            OnPrayKilled.Raise(_killerPlayerId);
        }
    }
	
}
