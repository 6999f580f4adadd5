using UnityEngine;

public class Weapon : MonoBehaviour
{
    public WeaponDefinition WeaponDefinition;

    /// <summary>
    /// The holder's own collider, which its projectiles pass through.
    /// </summary>
    public Collider2D IgnoredCollider;
}
