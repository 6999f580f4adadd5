/*
 * Tracks the damage-over-time effects on its object and relays their events. RecieveDOT has
 * Factory create a DOTInjury under this transform and sets its owner and attacker. The injury
 * itself then calls DOTStarted and DOTEnded, which keep AppliedDOTs in step with the live effects.
 */
using UnityEngine;
using System.Collections.Generic;
using RoboRyanTron.Unite2017.Variables;

public class DOTReciever : MonoBehaviour
{
    private List<DOTInjury> AppliedDOTs = new List<DOTInjury>();

    public PrefabFactory Factory;

    public UnityEngine.Events.UnityEvent OnDOTStarted;

    public PrisonGlobals.UnityEvent_FloatInt OnDOTDamageSuffered;
    public PrisonGlobals.UnityEvent_Float OnDOTMoveSpeedPenatlySufferedPercentage;
    public PrisonGlobals.UnityEvent_Float OnDOTEnded;

    public void RecieveDOT(DOTDefinition _DOT, int _playerId)
    {
        DOTInjury _DOTInstance = Factory.CreateDOT(_DOT, transform);
        _DOTInstance.Owner = this;
        _DOTInstance.InflictedByPlayerId = _playerId;
    }

    public void DOTEnded(DOTInjury _injury)
    {
        AppliedDOTs.Remove(_injury);
        OnDOTEnded.Invoke(_injury.DOTDefinition.MoveSpeedPenaltyPercentage);
    }

    public void DOTStarted(DOTInjury _injury)
    {
        AppliedDOTs.Add(_injury);
        OnDOTStarted.Invoke();
    }

    public void RemoveAllDOTs()
    {
        // Going backward keeps the loop valid even if entries leave AppliedDOTs while it runs.
        for (int i = AppliedDOTs.Count - 1; i >= 0; --i)
        {
            AppliedDOTs[i].RemoveDOT();
        }
    }
}
