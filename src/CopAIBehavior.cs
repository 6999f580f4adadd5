/*
 * Drives a patrolling cop: it asks TargetSpawner for a wander target, announces it through
 * OnNewTarget, and after arriving waits a random idle time before picking the next one. Two alarms
 * switch it to hunting. One is a weapon sound from a huntable actor inside that weapon's cop alert
 * radius. The other is a detector hit on a RaycastDetectable object within 50 units. A hunt
 * cancels running timers, targets the object and starts two coroutines. HuntingTimer ends the hunt
 * after a random time, and CheckToFireOnPrisoner keeps firing OnShootAtTarget while the target is
 * within CopFireRadius.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using SAP2D;
using RoboRyanTron.Unite2017.Variables;

public class CopAIBehavior : MonoBehaviour
{
    public SAP2DAgentModified Agent;
    public ObjectInAreaSpawner TargetSpawner;

    public float IdleTimeMin = 1f;
    public float IdleTimeMax = 5f;

    public FloatReference CopFireRadius;
    public FloatReference CopReloadTimeMin;
    public FloatReference CopReloadTimeMax;

    public FloatReference CopHuntingTimeMin;
    public FloatReference CopHuntingTimeMax;

    public PrisonGlobals.UnityEvent_Transform OnNewTarget;

    public UnityEngine.Events.UnityEvent OnShootAtTarget;

    public UnityEngine.Events.UnityEvent OnHuntingStarted;
    public UnityEngine.Events.UnityEvent OnHuntingOver;

    /// <summary>
    /// Shared by both hunting coroutines; null means the cop is not hunting.
    /// </summary>
    GameObject HuntedTarget;

    // Use this for initialization
    void Start()
    {
        // Picks the first target at once; later targets come from arrival, a blocked path or the
        // idle timer.
        GetNewTarget();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTargetReached()
    {
        // Started by name, so the StopAllCoroutines calls in the hunting handlers cancel it as
        // well.
        StartCoroutine("IdleTimer");
    }

    public void OnPathUnaccessible()
    {
        GetNewTarget();
    }

    /// <summary>
    /// At the spawner's limit or with no area there is no target yet; it idles and tries again.
    /// </summary>
    void GetNewTarget()
    {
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

    IEnumerator IdleTimer()
    {
        yield return new WaitForSeconds(Random.Range(IdleTimeMin, IdleTimeMax));

        GetNewTarget();
    }

    public void OnWeaponSoundMade(GameObject _gameObject, Weapon _weapon)
    {
        float _distance = Vector3.Distance(transform.position, _gameObject.transform.position);

        if(_distance <= _weapon.WeaponDefinition.AlertRadiusWhenShot_Cop)
        {
            Actor _actor = _gameObject.GetComponent<Actor>();

            if(_actor != null && _actor.ActorDefinition.IsHuntableByCopsForShooting)
            {
                HuntedTarget = _gameObject;

                OnNewTarget.Invoke(HuntedTarget.transform);

                // Stopping every coroutine first cancels any idle timer and any earlier hunt, so a
                // new alarm restarts the hunting clock rather than running two hunts.
                StopAllCoroutines();
                StartCoroutine("HuntingTimer");

                StartCoroutine("CheckToFireOnPrisoner");

                OnHuntingStarted.Invoke();
            }
        }
    }

    public void OnDetectedByDetector(GameObject _gameObject)
    {
        float _distance = Vector3.Distance(transform.position, _gameObject.transform.position);
        Debug.Log("NEKDO NARUSIL LASERY _ " + _gameObject.name);
        // Uses a fixed 50-unit radius, while the weapon handler takes its radius from the weapon
        // definition.
        if (_distance <= 50)
        {
            RaycastDetectable _element = _gameObject.GetComponent<RaycastDetectable>();

            if (_element != null)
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

    IEnumerator HuntingTimer()
    {
        yield return new WaitForSeconds(Random.Range(CopHuntingTimeMin, CopHuntingTimeMax));

        // Clearing the target also ends the firing loop at its next check, because that loop only
        // reschedules itself while HuntedTarget is set.
        HuntedTarget = null;
        GetNewTarget();

        OnHuntingOver.Invoke();
    }

    IEnumerator CheckToFireOnPrisoner()
    {
        // Each check waits a fresh random time between the two reload references before deciding
        // whether to shoot.
        yield return new WaitForSeconds(Random.Range(CopReloadTimeMin, CopReloadTimeMax));

        if (HuntedTarget != null)
        {
            float _distance = Vector3.Distance(transform.position, HuntedTarget.transform.position);

            if (_distance <= CopFireRadius)
            {
                OnShootAtTarget.Invoke();
            }

            // The loop restarts itself rather than looping inside, so StopAllCoroutines or a
            // cleared or destroyed target, which Unity compares equal to null, ends the chain.
            StartCoroutine("CheckToFireOnPrisoner");
        }
    }
}
