/*
 * Runs respawns, prey and sudden death for a prison match. One second after start each player gets
 * an AI convict to take over, and then the starting prey are enabled. A self-inflicted death
 * (killer id -999) reborns the player onto a random eligible AI convict and sends the other human
 * players the recruit event, while a death with a real killer ends that player. Sudden death is
 * raised once no eligible convict that keeps the game going is left.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;
using RoboRyanTron.Unite2017.Events;
using System.Collections;
using System.Collections.Generic;

public class PrisonMonitor : MonoBehaviour {

    public IntReference NumberOfStartingPrayCount;
    public IntReference NumberOfPlayers;

    public HumanOrAIControllableSet AIControllableSet; // Seznam se vsemi Convict (AI i human)
    public HumanOrAIControllableSet HumanControlledSet;
    public PraySet PraysSet;

    public PrisonGlobals.UnityEvent_Int OnRecruitPlayerGangMembers;
    public GameEvent OnSuddenDeath;
    public PrisonGlobals.UnityEvent_Int OnPlayerLost;

    // Use this for initialization
    void Start () {

        StartCoroutine("WaitForStart");
    }

    private void Update()
    {
    }

    public void RecruitGangMembersUponSomePlayerDied(int _playerId)
    {

    }
    public void RecruitGangMembersUponSomePlayerDied(int _deadPlayerId , int _killerPlayerId)
    {

        if (_killerPlayerId == -999)                                           // Pokud -999 = hrac nebyl zabit, ale vypraskal se
        {
            RebornPlayer(_deadPlayerId);


            // The dead player is skipped by id, so only the other human-controlled players receive
            // the recruit event.
            foreach (var go in HumanControlledSet.Items)
            {
                if (_deadPlayerId != go.ActorInControl.PlayerId)
                {
                    OnRecruitPlayerGangMembers.Invoke(go.ActorInControl.PlayerId);
                }
            }


        }
        else
        {

            // A death with a real killer goes straight to the loss event without trying a reborn.
            OnPlayerLost.Invoke(_deadPlayerId);
            Debug.LogWarning("Player " + _deadPlayerId + " lost! No convict to reborn to"); 
        }

    }

    public void GangMemberRecruited(int _playerId)
    {
        // Each recruitment may have taken the last eligible neutral convict, so sudden death is
        // checked after every one.
        CheckIfAnyNeutralConvictIsStillAlive();
    }

    // Will check for All possible Conncicts which are eligible to Reborn to Player
    bool IfAnyNeutralConvictIsStillAlive(int _playerIdWhichIsAsking)
    {
        // A convict counts only if it can be switched to the asking player and its actor
        // definition marks it as keeping the game going; every entry is checked, with no early
        // exit.
        bool neutralConvictsAlive = false;
        foreach (var _convict in AIControllableSet.Items)
        {
            if (_convict.CanBeSwitchedToPlayer(_playerIdWhichIsAsking))
            {
                if (_convict.ActorInControl.ActorDefinition.WhenThisActorIsStillAliveGameCanGoOn)
                {
                    neutralConvictsAlive = true;
                }
            }
        }
        return neutralConvictsAlive;
    }

    public void CheckIfAnyNeutralConvictIsStillAlive()
    {
        if (!IfAnyNeutralConvictIsStillAlive(-1))
        {
            OnSuddenDeath.Raise();
        }
    }



    public void RebornPlayer(int _playerId)
    {
        Debug.Log("reborning player");
        if (IfAnyNeutralConvictIsStillAlive(_playerId))
        {
            Debug.Log("reborning player , with ID " + _playerId);

            // Eligibility was checked above, so a null pick here only logs a warning; the player
            // is left without a body and no loss event is raised.
            var newAIcontrollable = AIControllableSet.GetRandomWhichCanBeSwitchedToPlayer(_playerId); // PoPOCTe spoustu
            if (newAIcontrollable != null)
            {
                newAIcontrollable.SwitchToHuman(_playerId);
            }
            else
            {
                Debug.LogWarning("Cannot Spawn Player...no more AI left");
            }

        }
        else
        {

            OnPlayerLost.Invoke(_playerId);

            Debug.LogWarning("Player " + _playerId + " lost! No convict to reborn to");
        }
    }


    public void RebornPlayerDelayedCall(int _playerId)
    {
        // The coroutine is started by name with the player id as its argument, so the reborn
        // happens one second later.
        StartCoroutine("RebornPlayerDelayed", _playerId);
    }

    IEnumerator RebornPlayerDelayed(int _playerId)
    {

        yield return new WaitForSeconds(1f);

        RebornPlayer(_playerId);
    }



    IEnumerator WaitForStart()
    {

        // After the one-second delay, player ids 0 to NumberOfPlayers - 1 are reborn in order,
        // before any prey is enabled.
        yield return new WaitForSeconds(1f);

        // Nejprve spwani hraci!
        for (int i = 0; i < NumberOfPlayers ; i++)
        {
            RebornPlayer(i); // Musi byt enabled AI :(
        }
        // Nasladne spawni Praysky

        for (int i = 0; i < NumberOfStartingPrayCount ; i++)
        {

            ChooseNewPray(1);
        }
    }

    public void PrayKilled(int _killerPlayerId)
    {
        Debug.Log("Hrác: " + _killerPlayerId.ToString() + " zabil Pray");
        OnRecruitPlayerGangMembers.Invoke(_killerPlayerId);
        // Each kill enables one more prey from the set; when GetRandomPray returns null nothing is
        // enabled and only a message is logged.
        ChooseNewPray(1);
    }

    public void ChooseNewPray(int _prayCount)
    {
        for (int i = 0; i < _prayCount; i++)
        {
            var choosenPray = PraysSet.GetRandomPray();

            if (choosenPray != null)
            {
                Debug.Log("choosenPray: " + choosenPray);
                choosenPray.IsEnabled = true;
            }
            else
            {
                Debug.Log("No pray created as choosenPray is null");
            }
        }
    }


    public void GameOver(Actor _winner)
    {
        Debug.Log("Player #" + _winner.PlayerId + " won");
    }
}
