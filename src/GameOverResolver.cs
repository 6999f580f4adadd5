/*
 * Ends the round when a player wins. Each AI-controlled actor with a Living component is killed
 * through Suicide. Each human-controlled actor gets its model swapped to the gang look for its own
 * PlayerId, and all of its ControllsListener components have controls switched off. Every human is
 * handled alike.
 */
using RoboRyanTron.Unite2017.Debugging;
using RoboRyanTron.Unite2017.Events;
using UnityEngine;

public class GameOverResolver : MonoBehaviour
{
    public HumanOrAIControllableSet Players;
    public HumanOrAIControllableSet AIs;

    public void PlayerWon(Actor _player)
    {
        PlayerWon(_player.PlayerId);
    }

    public void PlayerWon(int _playerId)
    {
        foreach(HumanOrAIControllable _ai in AIs.Items)
        {
            Living _aiLiving =_ai.ActorInControl.gameObject.GetComponent<Living>();

            if(_aiLiving != null)
            {
                _aiLiving.Suicide();
            }
        }

        foreach(HumanOrAIControllable _human in Players.Items)
        {
            ModelSwapper _swapper = _human.ActorInControl.gameObject.GetComponentInChildren<ModelSwapper>();

            if(_swapper != null)
            {
                _swapper.SwapModelToGangMember(_human.ActorInControl.PlayerId);
            }

            // Includes listeners on child objects, so every input source under the actor is
            // frozen.
            ControllsListener[] _controllers = _human.ActorInControl.gameObject.GetComponentsInChildren<ControllsListener>();

            foreach (ControllsListener _controller in _controllers)
            {
                _controller.EnableControls(false);
            }
        }
    }
}
