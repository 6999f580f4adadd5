using PrisonGlobals;
using UnityEngine;

/// <summary>
/// A character that a player or the AI controls. While enabled it stands in the set of them all and
/// in the human-controlled or the AI-controlled set.
/// </summary>
public class HumanOrAIControllable : MonoBehaviour
{
    public Actor ActorInControl;

    public HumanOrAIControllableSet AllSet;
    public HumanOrAIControllableSet HumanControlledSet;
    public HumanOrAIControllableSet AIControlledSet;

    /// <summary>
    /// Hands the new player's id to what the prefab hangs on it (controls, tint, recruiter).
    /// </summary>
    public UnityEvent_Int OnSwitchedToHuman;

    public void OnEnable()
    {
        AllSet.Add(this);
        if (ActorInControl.IsPlayer())
        {
            HumanControlledSet.Add(this);
        }
        else
        {
            AIControlledSet.Add(this);
        }
    }

    public void OnDisable()
    {
        AllSet.Remove(this);
        HumanControlledSet.Remove(this);
        AIControlledSet.Remove(this);
    }

    public void SwitchToHuman(int _playerId)
    {
        ActorInControl.PlayerId = _playerId;
        AIControlledSet.Remove(this);
        HumanControlledSet.Add(this);
        OnSwitchedToHuman.Invoke(_playerId);
    }

    /// <summary>
    /// Only an AI-controlled character of no gang or of this player's gang.
    /// </summary>
    public bool CanBeSwitchedToPlayer(int _playerId)
    {
        int _gangId = ActorInControl.GangId;
        return AIControlledSet.Items.Contains(this) && (_gangId == -1 || _gangId == _playerId);
    }
}
