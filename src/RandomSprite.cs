/*
 * On each enable, shows a random sprite from Sprites; an empty list makes the lookup throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomSprite : MonoBehaviour
{
    public SpriteRenderer Image;

    public List<Sprite> Sprites = new List<Sprite>();

    void OnEnable()
    {
        Image.sprite = Sprites[Random.Range(0, Sprites.Count)];
    }
}
