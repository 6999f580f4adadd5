/*
 * One running damage-over-time effect on a DOTReciever. Start registers it with the owner, sends
 * any move-speed penalty, and starts a coroutine. That coroutine ticks DOTTicksCount times,
 * DOTTickDuration apart, and reports damage with the inflicting player's id each tick. After the
 * last tick the component destroys itself, and OnDisable reverses the penalty and unregisters it
 * from the owner.
 */
using UnityEngine;
using System.Collections;
using RoboRyanTron.Unite2017.Variables;

public class DOTInjury : MonoBehaviour
{
    public DOTDefinition DOTDefinition;
    public DOTReciever Owner;
    public GameObject DOTParticle;
    public int InflictedByPlayerId;

    /// <summary>
    /// Counts finished ticks; e.g. with DOTTicksCount 3 the effect deals damage three times, then
    /// removes itself.
    /// </summary>
    private int TicksPassedCount;

    // Use this for initialization
    void Start()
    {
        Owner.DOTStarted(this);

        if (DOTDefinition.MoveSpeedPenaltyPercentage > 0)
        {
            Owner.OnDOTMoveSpeedPenatlySufferedPercentage.Invoke(DOTDefinition.MoveSpeedPenaltyPercentage);
        }

        StartCoroutine("DOTTimer");

        DOTParticle.transform.parent.SetParent(gameObject.transform.parent.transform.parent);
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator DOTTimer()
    {
        yield return new WaitForSeconds(DOTDefinition.DOTTickDuration);

        ++TicksPassedCount;

        if (Owner != null && DOTDefinition.DOTDamagePerTick > 0)
        {
            Owner.OnDOTDamageSuffered.Invoke(DOTDefinition.DOTDamagePerTick, InflictedByPlayerId);
        }

        // Schedules the next tick as a new coroutine until the count is reached.
        if (TicksPassedCount < DOTDefinition.DOTTicksCount)
        {
            StartCoroutine("DOTTimer");
        }
        else
        {
            RemoveDOT();
        }
    }

    public void RemoveDOT()
    {
        // Destroys only this component, not the GameObject, so OnDisable still runs its cleanup.
        Destroy(this);
    }

    public void OnDisable()
    {
        if (DOTParticle != null)
        {
            DOTParticle.transform.SetParent(null);
        }

        if (DOTDefinition.MoveSpeedPenaltyPercentage > 0)
        {
            // Sends the same percentage negated, which reverses the value sent in Start.
            Owner.OnDOTMoveSpeedPenatlySufferedPercentage.Invoke(-DOTDefinition.MoveSpeedPenaltyPercentage);
        }

        Owner.DOTEnded(this);
    }
}
