using UnityEngine;

/// <summary>
/// One kind of damage over time: DOTTicksCount ticks of DOTDamagePerTick, one every DOTTickDuration
/// seconds, and a move speed penalty while it lasts.
/// </summary>
public class DOTDefinition : ScriptableObject
{
    public float MoveSpeedPenaltyPercentage;
    public float DOTTickDuration;
    public float DOTDamagePerTick;
    public int DOTTicksCount;

    /// <summary>
    /// A DOTInjury with its DOTParticle, copied under the target by PrefabFactory.CreateDOT.
    /// </summary>
    public GameObject DOTPrefab;
}
