/*
 * Models a terminal that players capture. A player starts a hack, and after TerminalHackDelay
 * seconds the terminal passes to that player, takes their colour and shows its particle. Each
 * enabled terminal registers in the shared TerminalsSet, which caps how many exist. After each
 * capture the set is asked whether one player holds them all. Events report when a hack starts or
 * finishes, when a previous owner loses the terminal, and when one player holds every terminal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;

public class Terminal : MonoBehaviour 
{   
    public GameObject TerminalParticle;

    [HideInInspector]
    public int TerminalOwner = -1;
    [HideInInspector]
    public int FormerTerminalOwner = -1;
    [HideInInspector]
    public int PlayerAttemptingToHack = -1;

    public SpriteRenderer TerminalSprite;

    public FloatReference TerminalHackDelay;

    public TerminalsSet TerminalsSet;
    public IntReference MaxNumberOfTerminals;

    public PrisonGlobals.UnityEvent_GameObject OnTerminalHackStartedGameObject;
    public PrisonGlobals.UnityEvent_Int OnTerminalHackStarted;
    public PrisonGlobals.UnityEvent_Int OnTerminalHackedFinished;
    public PrisonGlobals.UnityEvent_Int OnTerminalHackLost;
    public PrisonGlobals.UnityEvent_Int OnAllTerminalsHackedBySamePlayer;

    public void OnEnable()
    {
        // Terminals beyond MaxNumberOfTerminals destroy their own game object instead of joining
        // the set.
        if(TerminalsSet.Items.Count < MaxNumberOfTerminals)
        {
            TerminalsSet.Add(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void OnDisable()
    {
        TerminalsSet.Remove(this);
    }

    public void RestoreTerminal()
    {
        if(TerminalParticle != null)
        {
            TerminalParticle.SetActive(false);
        }
        TerminalSprite.color = Color.white;
        TerminalOwner = -1;
        // Drops a pending hack, so anyone may hack it again.
        PlayerAttemptingToHack = -1;
        StopAllCoroutines();
    }

    public void HackTerminal(int _playerId)
    {
        // Only a player other than the pending one restarts the hack. StopAllCoroutines cancels
        // any timer in progress, so a second player interrupts the first, and the last player to
        // start wins once the delay passes. The pending id is not cleared after a capture, so the
        // new owner's repeat hack is ignored until RestoreTerminal runs or another player hacks.
        if(PlayerAttemptingToHack != _playerId)
        {
            PlayerAttemptingToHack = _playerId;
            OnTerminalHackStarted.Invoke(_playerId);
            StopAllCoroutines();
            StartCoroutine("HackDelay");
        }
    }

    public void HackTerminalGameObject(GameObject _hacker)
    {
        Actor _actor = _hacker.GetComponent<Actor>();
        if(_actor != null)
        {
            // A hacker without an Actor, or whose PlayerId is -1, is ignored. Unlike HackTerminal,
            // this method also passes the hacker object to its own event.
            if(_actor.PlayerId != -1 && PlayerAttemptingToHack != _actor.PlayerId)
            {
                PlayerAttemptingToHack = _actor.PlayerId;
                OnTerminalHackStarted.Invoke(_actor.PlayerId);
                OnTerminalHackStartedGameObject.Invoke(_hacker);
                StopAllCoroutines();
                StartCoroutine("HackDelay");
            }
        }
    }

    private IEnumerator HackDelay()
    {
        yield return new WaitForSeconds(TerminalHackDelay.Value);
        // The previous owner is stored before being overwritten so the loss event goes to them; -1
        // means unowned, and an owner who hacked its own terminal keeps it, so no loss is raised.
        FormerTerminalOwner = TerminalOwner;
        TerminalOwner = PlayerAttemptingToHack;
        OnTerminalHackedFinished.Invoke(TerminalOwner);
        if(TerminalParticle != null)
        {
            TerminalParticle.SetActive(true);
        }
        TerminalSprite.color = SharedData.GetPlayerColor(TerminalOwner);
        if(FormerTerminalOwner != -1 && FormerTerminalOwner != TerminalOwner)
            OnTerminalHackLost.Invoke(FormerTerminalOwner);

        // A result other than -1 is passed on as the winning player's id.
        int _winner = TerminalsSet.IsAllTerminalsHackedBySamePlayer();
        if(_winner != -1)
            OnAllTerminalsHackedBySamePlayer.Invoke(_winner);
    }
}
