using UnityEngine;

/// <summary>
/// A character: the player who controls it (-1: none) and what kind of character it is.
/// </summary>
public class Actor : MonoBehaviour
{
    public int PlayerId = -1;
    public ActorDefinition ActorDefinition;

    /// <summary>
    /// The gang of the GangRecruitee among its children; -1 without one.
    /// </summary>
    public int GangId
    {
        get
        {
            GangRecruitee _recruitee = GetComponentInChildren<GangRecruitee>();
            if (_recruitee != null)
            {
                return _recruitee.GangMembershipId;
            }
            return -1;
        }
    }

    public bool IsPlayer()
    {
        return PlayerId != -1;
    }
}
