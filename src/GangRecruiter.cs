/*
 * Recruits neutral prisoners near a player into that player's gang. RecruitGangMember may require
 * a bribe item in Inventory, scans colliders within RecruitRadius, and recruits the first
 * GangRecruitee that accepts, spending one bribe. If none accepts, it fires
 * OnNoConvictToRecruitLeft. With auto recruit on, a set number of recruitments runs either in
 * Start or in SetPlayerId, and PlayerIdHandedOver stops Start from repeating a run SetPlayerId
 * already did.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;

public class GangRecruiter : MonoBehaviour
{
    public Inventory Inventory;

    /// <summary>
    /// -1 means not a player; RecruitGangMember only logs a warning in that case.
    /// </summary>
    public int PlayerId = -1;

    public ItemDefinition BribeCurrency; // items mohou byt i Nullem, kdyby tato funkce nepozadovala dodatecni bribe

    public float RecruitRadius;

    public bool AutoRecruitUponSettingPlayerId = false;
    public IntReference AmountToRecruitUponSettingPlayerId;
    bool PlayerIdHandedOver;


    public PrisonGlobals.UnityEvent_Int OnNoConvictToRecruitLeft;


    public void Start()
    {
        // Recruits for an id set in the scene; an id handed over by SetPlayerId is recruited for there.
        if(AutoRecruitUponSettingPlayerId && PlayerId >= 0 && !PlayerIdHandedOver)
        {
            // Each pass recruits at most one member, so an amount of 3 gains up to three, and each
            // pass that finds nobody fires the no-convict event.
            for (int i = 0; i < AmountToRecruitUponSettingPlayerId.Value; ++i)
            {
                Debug.Log("ok recruitiuj pro gang: " + PlayerId + " convicta ");
                RecruitGangMember();
            }
        }
    }

    public void SetPlayerId(int _playerId)
    {
        PlayerId = _playerId;
        PlayerIdHandedOver = true;

        if(AutoRecruitUponSettingPlayerId)
        {
            for(int i = 0; i < AmountToRecruitUponSettingPlayerId.Value; ++i)
            {
                Debug.Log("ok recruitiuj pro gang: " + _playerId + " convicta ");
                RecruitGangMember();
            }
        }
    }

    public void RecruitGangMember()
    {
        if(PlayerId != -1)
        {
            // Without the bribe item the call returns quietly, firing no event.
            if (BribeCurrency != null && !Inventory.Items.Contains(BribeCurrency))
            {
                return;
            }

            Collider2D[] _colliders = Physics2D.OverlapCircleAll(gameObject.transform.position, RecruitRadius);

            foreach (Collider2D _collider in _colliders)
            {
                if (_collider.gameObject != gameObject)
                {
                    // Passing false skips inactive recruitees.
                    GangRecruitee _cellMate = _collider.GetComponentInChildren<GangRecruitee>(false);

                    // A prisoner already in a gang refuses, so the loop moves on to the next
                    // collider.
                    if (_cellMate != null && _cellMate.RecruitToGang(PlayerId))
                    {
                        if(BribeCurrency != null)
                        {
                            // Removes one matching entry, so each recruit costs one bribe.
                            Inventory.Items.Remove(BribeCurrency);
                        }
                        return;
                    }
                }
            }

            Debug.LogWarning("Uz mi nezbyva zadny convic neutral na zrecruitovani!");
            OnNoConvictToRecruitLeft.Invoke(PlayerId);
        }
        else
        {
            Debug.LogWarning("Non-Players cannot recruit GangMembers!");
        }
    }
}
