/*
 * Accepts an order to sit only while ChairsSet reports a free chair. On acceptance it raises
 * OnOrderedToSit and sets RecentlyRecievedOrder for 10 seconds; another accepted order in that
 * window restarts the full 10 seconds. Without a free chair it raises OnCantFullfilOrder and
 * leaves the flag as it is.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using RoboRyanTron.Unite2017.Sets;

public class OrderToSitReciever : MonoBehaviour
{

    public ChairsSet ChairsSet;
    public UnityEvent OnOrderedToSit;
    public UnityEvent OnCantFullfilOrder;

    public bool RecentlyRecievedOrder;
    /// <summary>
    /// Fixed at 10 seconds and private, so the inspector cannot change it.
    /// </summary>
    private float RecentOrderRecievedFlagDuration = 10;

    public void OrderToSit()
    {
        if (ChairsSet.IsAnyChairAvailable())
        {
            OnOrderedToSit.Invoke();
            // Stopping the running timer before starting a new one means the flag clears 10
            // seconds after the latest order, not the first.
            StopAllCoroutines();
            StartCoroutine("RecentOrderRecievedTimer");
        }
        else
        {
            OnCantFullfilOrder.Invoke();
        }
        
    }

    private IEnumerator RecentOrderRecievedTimer()
    {
        RecentlyRecievedOrder = true;
        yield return new WaitForSeconds(RecentOrderRecievedFlagDuration);

        RecentlyRecievedOrder = false;
    }
}
