/*
 * Shows the end-of-game and death messages. GameOver writes the winner's number into the game-over
 * text and shows its panel, and the Actor overload forwards the actor's PlayerId. PlayerDead shows
 * the death panel, colors its text with that player's color from SharedData, and replays the death
 * animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLostUI : MonoBehaviour {
    [Header("GameOver")]
    public Text PlayerLostMessage_Text;
    public GameObject PlayerLostMessage;

    [Header("PlayerDead")]
    public Text PlayerDeadMessage_Text;
    public GameObject PlayerDeadMessage;

    public DOTweenAnimation AnimDead;

    public void GameOver(int _winnerId)
    {
        PlayerLostMessage_Text.gameObject.SetActive(true);

        PlayerLostMessage_Text.text = "Convict " + _winnerId.ToString() + " is a new Kingpin!";
        PlayerLostMessage.SetActive(true);

    }
    public void GameOver(Actor _winner)
    {
        GameOver(_winner.PlayerId);

    }
    public void PlayerDead(int _playerId)
    {
        PlayerDeadMessage.SetActive(true);
        PlayerDeadMessage_Text.color = SharedData.GetPlayerColor(_playerId);
        PlayerDeadMessage_Text.text = "Convict " + _playerId + " has been Slain!";
        // Passing false restarts the animation without its start delay.
        AnimDead.DORestart(false);


    }
}
