/*
 * An exit that opens once enough hacks are counted. On enable, a private tunnel claims the first
 * convict in GameMode who has no tunnel in TunnelsSet yet, and it destroys itself if every convict
 * already has one. A shared tunnel just joins the set. HackGained and HackLost move HacksCount up
 * and down, opening the lid at HacksNeededToOpen and closing it below that. A private tunnel
 * counts only its owner's hacks, and PlayerReachedTheOpenedTunnel reports an escape for the owner,
 * or for any convict if shared.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Debugging;
using RoboRyanTron.Unite2017.Events;
using RoboRyanTron.Unite2017.Variables;
using System.Collections.Generic;

public class EscapeTunnel : MonoBehaviour
{
    public SpriteRenderer TunelColorIndicator;
    public GameObject TunnelLid;

    public GameMode GameMode;
    public IntReference HacksNeededToOpen;

    int HacksCount;

    bool TunnelOpen;

    /// <summary>
    /// Stays -1 for a shared tunnel; a private one gets a convict id in OnEnable.
    /// </summary>
    public int PlayerOwner = -1;
    public bool TunelForEveryone;

    public UnityEngine.Events.UnityEvent OnTunelOpened;

    public EscapeTunnelsSet TunnelsSet;
    public PrisonGlobals.UnityEvent_Int OnPlayerEscaped;

    public void OnEnable()
    {
        if (!TunelForEveryone)
        {
            // E.g. with convicts 0 and 2 and a tunnel already held for 0, this tunnel goes to 2.
            for (int i = 0; i < GameMode.NumberOfConvicts; ++i)
            {
                if (TunnelsSet.DoesPlayerTunnelExist(GameMode.Convicts[i]) == false)
                {
                    PlayerOwner = GameMode.Convicts[i];
                    TunnelsSet.Add(this);
                    return;
                }
            }

            // Reached only when every convict already owns a tunnel.
            Destroy(gameObject);
        }
        else
        {
            TunnelsSet.Add(this);
        }
    }

    public void OnDisable()
    {
        TunnelsSet.Remove(this);
    }


    public void HackGained(Actor _actor)
    {
        if (_actor.IsPlayer())
        {
            HackGained(_actor.PlayerId);
        }
    }

    public void HackGained(int _playerId)
    {
        if (!TunelForEveryone)
        {
            if (PlayerOwner == _playerId)
            {
                ++HacksCount;

                // TunnelOpen keeps extra hacks past the threshold, e.g. a fourth with three
                // needed, from reopening.
                if (HacksCount >= HacksNeededToOpen && !TunnelOpen)
                {
                    TunnelOpen = true;

                    OnTunelOpened.Invoke();
                    TunnelLid.SetActive(false);

                    TunelColorIndicator.color = SharedData.GetPlayerColor(_playerId);

                }
            }
        }
        else
        {
            ++HacksCount;

            if (HacksCount >= HacksNeededToOpen && !TunnelOpen)
            {
                TunnelOpen = true;

                OnTunelOpened.Invoke();
                TunnelLid.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A lost hack closes an open tunnel once the count falls below the threshold.
    /// </summary>
    public void HackLost(int _playerId)
    {
        if (!TunelForEveryone)
        {
            if (PlayerOwner == _playerId)
            {
                // Each loss undoes one gain; e.g. with three needed and three counted, one loss
                // drops the count to 2 and closes the lid.
                --HacksCount;

                if (TunnelOpen && HacksCount < HacksNeededToOpen)
                {
                    TunnelOpen = false;

                    TunnelLid.SetActive(true);

                    TunelColorIndicator.color = Color.white;
                }
            }
        }
        else
        {
            --HacksCount;

            if (TunnelOpen && HacksCount < HacksNeededToOpen)
            {
                TunnelOpen = false;

                TunnelLid.SetActive(true);
            }
        }
    }

    public void PlayerReachedTheOpenedTunnel(int _playerId)
    {
        if (!TunelForEveryone)
        {
            if (PlayerOwner == _playerId)
            {
                OnPlayerEscaped.Invoke(PlayerOwner);
            }
        }
        else if (GameMode.Convicts.Contains(_playerId))
        {
            OnPlayerEscaped.Invoke(_playerId);
        }
    }
}
