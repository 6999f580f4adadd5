/*
 * Holds which player's gang this prisoner belongs to, with -1 meaning none. The first recruitment
 * wins: both recruit methods set the id and fire OnRecruitedToGang only while it is still -1, and
 * RecruitToGang also reports whether it succeeded. SomePlayerDied fires OnMyKingpinHasDied when
 * the dead player is the recorded gang owner.
 */
using UnityEngine;

public class GangRecruitee : MonoBehaviour
{
    public int GangMembershipId = -1;

    public PrisonGlobals.UnityEvent_Int OnRecruitedToGang;

    public UnityEngine.Events.UnityEvent OnMyKingpinHasDied;

    public bool RecruitToGang(int _playerId)
    {
        if(GangMembershipId == -1)
        {
            Debug.Log("jsem zrecruitovan: " + transform.parent.name);
            GangMembershipId = _playerId;
            OnRecruitedToGang.Invoke(_playerId);
            return true;
        }

        // False tells the recruiter to try the next prisoner.
        return false;
    }

    public void RecruitToGangSimple(int _playerId)
    {
        if (GangMembershipId == -1)
        {
            Debug.Log("jsem zrecruitovan simple: " + transform.parent.name);
            GangMembershipId = _playerId;
            OnRecruitedToGang.Invoke(_playerId);
        }
    }

    public void SomePlayerDied(int _deadPlayerId)
    {
        if(_deadPlayerId == GangMembershipId)
        {
            OnMyKingpinHasDied.Invoke();
        }
    }
}
