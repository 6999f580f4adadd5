/*
 * Decides when a skirmish is won. Each CheckState call waits one second, then tests whether every
 * convict, human or AI, belongs to one gang. It also tests whether all players but one have lost,
 * where a player has lost when they own no watchtower and control no convict. VictoryAlreadyCalled
 * lets PlayerWon fire only once, carrying the gang id in the first test and a player id in the
 * second.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;
using System.Collections;
using System.Collections.Generic;

public class SkirmishVictoryConditionsChecker : MonoBehaviour {

    public HumanOrAIControllableSet HumanAndAISet;
    public HumanOrAIControllableSet HumanSet;
    public TerminalsSet Watchtowers;
    public GameMode GameMode;

    private bool VictoryAlreadyCalled;

    [Header("Debug")]
    public bool ShowDebug;

    public PrisonGlobals.UnityEvent_Int PlayerWon;

    public void CheckState()
    {
        if (ShowDebug)
        {
            Debug.Log("Checkuju State");
        }
        // Calls made before a victory each start their own delayed check, so several may run at
        // once; the flag stops any later winner event.
        if (!VictoryAlreadyCalled) StartCoroutine(WaitABit());       
    }

    void CheckOnlyOneGangIsAlive()
    {
        if (HumanAndAISet.Items.Count > 0)
        {
            // The first convict's gang is the reference, and any convict in another gang ends the
            // check; an empty set checks nothing.
            var gangIdToCheck = HumanAndAISet.Items[0].ActorInControl.GangId;

            foreach (var convict in HumanAndAISet.Items)
            {
                if (gangIdToCheck != convict.ActorInControl.GangId)
                {
                    return;
                }
            }

            if (ShowDebug)
            {
                Debug.Log("Only single gang is alive! player won : " + gangIdToCheck + " CALLING PLAYER WON EVENT");
            }
            if (!VictoryAlreadyCalled)
            {
                VictoryAlreadyCalled = true;
                PlayerWon.Invoke(gangIdToCheck);
            }
        }
    }

    bool HasAnyWatchtowerLeft(int _playerId)
    {
        foreach (var tower in Watchtowers.Items)
        {
            if (tower.TerminalOwner == _playerId)
            {
                return true;
            }
        }
        return false;
    }

    void CheckIfSomeoneWonTheGame()
    {
        // With 4 player ids where ids 1, 2 and 3 own no watchtower and no human-controlled convict
        // carries their id, the count reaches 3, which equals 4 - 1, so a winner is chosen.
        int numberOfPlayeLost = 0;

        bool isHuman = false;
        foreach (var convictId in GameMode.Convicts)
        {
            isHuman = false;

            if (!HasAnyWatchtowerLeft(convictId))
            {
                if (ShowDebug)
                {
                    Debug.Log("Player : " + convictId + " has no terminal left.");
                }

                // A player with no watchtower still counts as playing while any human-controlled
                // convict carries their id.
                foreach (var convict in HumanSet.Items)
                {
                    if (convict.ActorInControl.PlayerId == convictId)
                    {
                        if (ShowDebug)
                        {
                            Debug.Log("Eventhought Plyer " + convictId + " lost all terminals, he is still alive");
                        }
                        isHuman = true;

                    }
                }
                if (!isHuman)
                {
                    numberOfPlayeLost++;
                }

                if (ShowDebug)
                {
                    Debug.Log("Player : " + convictId + " is dead and has no terminals, therefore another player has lost , total : " + numberOfPlayeLost);
                }
            }
        }

        if (numberOfPlayeLost == GameMode.Convicts.Count - 1)
        {
            // When human-controlled convicts remain, the winner is the player id of the first
            // entry in that set.
            if (HumanSet.Items.Count > 0)
            {
                if (ShowDebug)
                {
                    Debug.Log(" PlayerWon (hs last convict alive): " + HumanSet.Items[0].ActorInControl.PlayerId + "numberOfPlayeLost: " + numberOfPlayeLost);
                }
                if (!VictoryAlreadyCalled)
                {
                    VictoryAlreadyCalled = true;
                    PlayerWon.Invoke(HumanSet.Items[0].ActorInControl.PlayerId);
                }
            }
            else
            {
                if (Watchtowers.Items.Count > 0)
                {
                    int playerWonId = -1;
                    // The winner is the owner of the last owned tower in the list; if no tower is
                    // owned, -1 is passed.
                    foreach (var tower in Watchtowers.Items)
                    {
                        if (tower.TerminalOwner != -1)
                        {
                            playerWonId = tower.TerminalOwner;
                        }
                    }

                    if (ShowDebug)
                    {
                        Debug.Log(" PlayerWon (has last watchtowers under control): " + playerWonId + "numberOfPlayeLost: " + numberOfPlayeLost);
                    }
                    if (!VictoryAlreadyCalled)
                    {
                        VictoryAlreadyCalled = true;
                        PlayerWon.Invoke(playerWonId);
                    }
                }
                else
                {
                    Debug.LogWarning("ERROR! Jaktoze nema vitezny hrac ani jednu watchtower a ani neovlada covncita??!!???? ");
                }
            }
        }
        else
        {
            if (ShowDebug)
            {
                Debug.Log(" Nedostatek players Lost na to abych ukoncil hru, pocet prohranych hracu je: " + numberOfPlayeLost + " potebuju : " + (GameMode.Convicts.Count-1) + " prohranych");
            }
        }

    }


    IEnumerator WaitABit()
    {
        yield return new WaitForSeconds(1f);

        CheckOnlyOneGangIsAlive();
        // Both tests run in this order and may both find a winner; only the first one reaches
        // PlayerWon.
        CheckIfSomeoneWonTheGame();
    }
}
