/*
 * Paints every listed sprite renderer in a player id's colour, or white for -1, and applies an
 * inspector-set id on Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class TintByPlayerId : MonoBehaviour 
{
    public List<Color> PlayerColors;
    private Color DefaultColor = Color.white;
    public List<SpriteRenderer> ImagesToColorize = new List<SpriteRenderer>();

    public int PlayerId = -1;
    
    public void Awake()
    {
        if(PlayerId != -1)
        {
            SetPlayerId(PlayerId);
        }
    }

    public void SetPlayerId(int _playerId)
    {
        if(_playerId == -1)
        {
            foreach(SpriteRenderer _image in ImagesToColorize)
            {
                _image.color = DefaultColor;
            }
        }
        else
        {
            foreach(SpriteRenderer _image in ImagesToColorize)
            {
                // The id indexes PlayerColors directly, so it must lie between 0 and
                // PlayerColors.Count - 1, or the list indexer throws.
                _image.color = PlayerColors[_playerId];
            }
        }
    }
}
