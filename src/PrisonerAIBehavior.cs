/*
 * Moves an AI prisoner between wandering and hunting. While wandering, IdleTimer waits a random
 * time and then has the target spawner create a marker, whose transform goes out on OnNewTarget;
 * reaching it starts the next idle wait, and an unreachable path asks for a new target at once. A
 * prisoner given a gang id hunts an Actor from outside the gang when an alert or weapon sound
 * comes from within range. A hunt restarts the coroutines as a hunt timer plus a repeating fire
 * check; when the timer ends, the target is cleared and wandering resumes.
 */
using PrisonGlobals;
using RoboRyanTron.Unite2017.Variables;
using RoboRyanTron.Unite2017.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;

public class PrisonerAIBehavior : MonoBehaviour {



	public FloatReference AlertSenseRadius;
	public float IdleTimeMin = 1;
	public float IdleTimeMax = 6;
	public ObjectInAreaSpawner TargetSpawner;

    public UnityEvent_Transform OnNewTarget; // updated with new ai target

	public FloatReference FireRadius;
	public FloatReference HuntingTimeMin;
	public FloatReference HuntingTimeMax;
	public FloatReference ReloadTimeMin;
	public FloatReference ReloadTimeMax;
    public UnityEvent OnShootAtTarget;

    GameObject HuntedTarget;
	/// <summary>
	/// -1 means no gang, and both alert handlers ignore every alert while it holds.
	/// </summary>
	int GangMembershipId = -1;

	public UnityEvent OnHuntingStarted;
	public UnityEvent OnHuntingOver;


    private bool operational;
    public bool Operational
    {
        get
        {
            return operational;
        }

        // Setting true stops every timer, hunt ones included, without raising OnHuntingOver and
        // without clearing HuntedTarget, then idles. Setting false stops nothing, but it blocks
        // new wander targets.
        set
        {
            operational = value;
            if (operational)
            {
                StopAllCoroutines();
                StartCoroutine("IdleTimer");
            }

        }
    }

    public void SetGangMembership(int _playerId)
	{
		GangMembershipId = _playerId;
	}



    void Start () {

        Operational = true;
    }
	
	// Update is called once per frame
	void Update () {
		
	}



	public void OnTargetReached()
    {
		// While hunting, reaching the target sends its current transform again, so pursuit
		// continues; otherwise the prisoner idles before its next target.
		if (HuntedTarget == null)
        {
            StartCoroutine("IdleTimer");

        }else{
        OnNewTarget.Invoke(HuntedTarget.transform);
        }
    }
    public void OnPathUnaccessible()
    {
        GetNewTarget();

    }
    void GetNewTarget()
    {
        if (Operational)
        {
            // Each wander target is a freshly spawned object; at the limit or with no area Spawn
            // returns null, and it idles and tries again.
            GameObject _target = TargetSpawner.Spawn();
            if (_target != null)
            {
                OnNewTarget.Invoke(_target.transform);
            }
            else
            {
                StartCoroutine("IdleTimer");
            }
        }
    }

    IEnumerator IdleTimer()
    {
        // The float Random.Range includes both bounds, so the wait is anywhere from IdleTimeMin to
        // IdleTimeMax seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(IdleTimeMin, IdleTimeMax));
        GetNewTarget();
    }

	public void OnPrisonerWeaponShot(GameObject _gameObject)
	{
	}

	public void OnSomeoneTriggeredAlert(GameObject _alertMaker)
	{
		if (GangMembershipId != -1)
		{
			float distance = Vector3.Distance(transform.position, _alertMaker.transform.position);
			if (distance <= AlertSenseRadius.Value)
			{
				Actor _actor = _alertMaker.GetComponentInChildren<Actor>();
				// Skips members of its own gang and the gang's own player: with a gang id of 2, an
				// actor whose GangId or PlayerId is 2 is left alone.
				if (_actor != null && _actor.GangId != GangMembershipId && _actor.PlayerId != GangMembershipId)
				{
					HuntedTarget = _alertMaker;
					OnNewTarget.Invoke(HuntedTarget.transform);
					// A new alert during a hunt stops the running timers, idle ones included, and
					// starts the hunt over.
					StopAllCoroutines();
					StartCoroutine("HuntingTimer");
					StartCoroutine("CheckToFireOnPrisoner");
					OnHuntingStarted.Invoke();
				}
			}
		}
	}

	public void OnWeaponSoundMade(GameObject _gameObject, Weapon _weapon)
	{
		if (GangMembershipId != -1)
		{
			float distance = Vector3.Distance(transform.position, _gameObject.transform.position);
			// The range comes from the weapon that made the sound, not from AlertSenseRadius.
			if (distance <= _weapon.WeaponDefinition.AlertRadiusWhenShot_GangMember)
			{
				Actor _actor = _gameObject.GetComponentInChildren<Actor>();
				if (_actor != null && _actor.GangId != GangMembershipId && _actor.PlayerId != GangMembershipId)
				{
					HuntedTarget = _gameObject;
					OnNewTarget.Invoke(HuntedTarget.transform);
					StopAllCoroutines();
					StartCoroutine("HuntingTimer");
					StartCoroutine("CheckToFireOnPrisoner");
					OnHuntingStarted.Invoke();
				}
			}
		}
	}

	IEnumerator HuntingTimer()
	{
		// The hunt lasts a random time between the two references; when it ends, the target is
		// cleared before wandering resumes.
		yield return new WaitForSeconds(UnityEngine.Random.Range(HuntingTimeMin, HuntingTimeMax));
		OnHuntingOver.Invoke();
		HuntedTarget = null;
		GetNewTarget();
	}

	IEnumerator CheckToFireOnPrisoner()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(ReloadTimeMin, ReloadTimeMax));
		// The checks stop once HuntedTarget is null, either because the hunt ended or because the
		// target was destroyed.
		if (HuntedTarget != null)
		{
			float distance = Vector3.Distance(transform.position, HuntedTarget.transform.position);
			if (distance <= FireRadius)
			{
				OnShootAtTarget.Invoke();
			}
			// Schedules itself again, so each check waits a fresh reload time and fires only when
			// the target is within FireRadius at that moment.
			StartCoroutine("CheckToFireOnPrisoner");
		}
	}

	public void CalledToAssembly(SpawnAreasSet _arenaSet)
	{
        Debug.Log("Vola me assembly!");
        // Goes to a point in the given set; the count limit does not apply here. A set with no
        // area gives no target.
        GameObject _target = TargetSpawner.Spawn(_arenaSet);
        if (_target != null)
        {
            OnNewTarget.Invoke(_target.transform);
        }
    }
}
