using UnityEngine;

public class ModelSwapper : MonoBehaviour
{
    public GameObject ConvictModel;
    public SpriteRenderer GangMemberModel;

    /// <summary>
    /// Hides the convict model and shows the gang-member model in the player's colour.
    /// </summary>
    public void SwapModelToGangMember(int _playerId)
    {
        ConvictModel.SetActive(false);
        GangMemberModel.gameObject.SetActive(true);
        GangMemberModel.color = SharedData.GetPlayerColor(_playerId);
    }
}
