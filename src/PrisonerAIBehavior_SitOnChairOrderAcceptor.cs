/*
 * Carries out an order to go to a chair. When the prisoner is operational and no order is in
 * progress, it takes a random available chair from ChairSet, marks the order as in progress and
 * raises OrderRecieved. After a short random wait it sends the chair's transform on OnNewTarget.
 * Reaching the chair or failing the path clears the order and raises its event, and
 * SitOnChairPerformed blocks new orders until SittingOver.
 */
using PrisonGlobals;
using RoboRyanTron.Unite2017.Sets;
using RoboRyanTron.Unite2017.Variables;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PrisonerAIBehavior_SitOnChairOrderAcceptor : MonoBehaviour {


    public ChairsSet ChairSet;


    public float IdleBeforeOrderMin = 1;
    public float IdleBeforeOrderMax = 2;
    public UnityEvent_Transform OnNewTarget; // updated with new ai target

    public UnityEvent OrderRecieved;
    public UnityEvent OnChairReached;
    public UnityEvent OnChairCannotBeReached;

    /// <summary>
    /// Set while an order runs so that repeated orders are ignored until the chair is reached or
    /// found unreachable.
    /// </summary>
    bool PerformingOrder;
    Chair TargetChair;
	private bool operational;
	public bool Operational
	{
		get
		{
			return operational;
		}

		set
		{
			operational = value;
		}
	}

	// Use this for initialization
	public void Start () {
        Operational = true;
        PerformingOrder = false;
    }


    public void OrderGoToChair()
    {
        if (Operational && !PerformingOrder)
        {
            Chair _chair = ChairSet.GetRandomAvailableChair(true);
            // Without an available chair the order is dropped, with no event raised.
            if (_chair!=null)
            {
                Debug.Log("* CILEM je :" + _chair.name);
                PerformingOrder = true;
                TargetChair = _chair;
                OrderRecieved.Invoke();
                StartCoroutine("IdleTimer");
            }

        }
    }


    
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SitOnChairPerformed()
    {
        Operational = false;
    }
    public void SittingOver()
    {
        PerformingOrder = false;
        Operational = true;
    }

    public void TargetReached()
    {
        OnChairReached.Invoke();
        // Clears only the order flag; TargetChair keeps the last chair.
        PerformingOrder = false;

    }
    public void PathUnaccessible()
    {
        OnChairCannotBeReached.Invoke();
        PerformingOrder = false;

    }


    IEnumerator IdleTimer()
    {
        // The float Random.Range includes both bounds; the chair is read only after the wait.
        yield return new WaitForSeconds(UnityEngine.Random.Range(IdleBeforeOrderMin, IdleBeforeOrderMax));
        OnNewTarget.Invoke(TargetChair.transform);
    }


}
