/*
 * Wanders like the patrol cop, taking targets from TargetSpawner and idling a random time between
 * them, but it has no hunting state. ShootOnConvicts checks a thin box, CopFireRadius wide and 0.5
 * tall, centred on the cop. It fires OnShootAtTarget once for each huntable actor it finds, and
 * OnDrawGizmos draws the same box in the editor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using SAP2D;
using RoboRyanTron.Unite2017.Variables;

public class CopAIBehavior_Escape : MonoBehaviour
{
    public SAP2DAgentModified Agent;
    public ObjectInAreaSpawner TargetSpawner;

    public float IdleTimeMin = 1f;
    public float IdleTimeMax = 5f;

    public FloatReference CopFireRadius;

    public PrisonGlobals.UnityEvent_Transform OnNewTarget;

    public UnityEngine.Events.UnityEvent OnShootAtTarget;

    // Use this for initialization
    void Start()
    {
        GetNewTarget();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTargetReached()
    {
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

    public void ShootOnConvicts()
    {
        List<OrderToSitReciever> _convictsToSit = new List<OrderToSitReciever>();

        // OverlapBoxAll takes the full size, so the box reaches half of CopFireRadius on each
        // side; e.g. a value of 10 covers 5 units left and right.
        Collider2D[] _colliders = Physics2D.OverlapBoxAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(CopFireRadius, 0.5f), 0);

        foreach (Collider2D _collider in _colliders)
        {
            // Skips the cop's own collider.
            if (_collider.gameObject != gameObject)
            {
                // Also searches children of the hit collider's object, so an Actor placed below
                // the collider still counts.
                Actor _actor = _collider.GetComponentInChildren<Actor>();

                if (_actor != null && _actor.ActorDefinition.IsHuntableByCopsForShooting)
                {
                    OnShootAtTarget.Invoke();
                }
            }
        }
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, new Vector3(CopFireRadius, 0.5f));
    }
}
