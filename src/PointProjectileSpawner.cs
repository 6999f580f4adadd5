/*
 * Creates a projectile at this object's position, tags it with the shooter's id, makes it ignore
 * the weapon's collider when one is set, optionally creates a muzzle effect, and raises
 * OnProjectileSpawned. Unlike the one-direction spawner, it applies no force, offset or rotation
 * to the projectile.
 */
using RoboRyanTron.Unite2017.Variables;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Spawns single projectile at its own position when called by another script
///
/// </summary>
public class PointProjectileSpawner : MonoBehaviour
{
  

    public Projectile Projectile;
    public GameObject MuzzleEffect;
    public UnityEvent OnProjectileSpawned;
    public PrefabFactory Factory;
    public Weapon Weapon;


    public void Spawn(int _shooterplayerId)
    {
        // Spawn projectile
        Projectile _newProjectile = Factory.CreateGameObject<Projectile>(Projectile.gameObject, gameObject.transform.position);
        _newProjectile.ShooterPlayerId = _shooterplayerId;
        // The weapon is optional; without it, or without its IgnoredCollider, the ignore step is
        // skipped.
        if (Weapon != null && Weapon.IgnoredCollider != null)
        {
            _newProjectile.IgnoreCollider(Weapon.IgnoredCollider);

        }
        if (MuzzleEffect != null)
        {
            Factory.CreateGameObject(MuzzleEffect, gameObject.transform);
        }
        OnProjectileSpawned.Invoke();
    }
}
