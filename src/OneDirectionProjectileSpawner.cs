/*
 * Creates a projectile through the factory and pushes it with a single impulse. The parameterless
 * Spawn fires along this object's up axis from MuzzleDistance in front of it. The overload fires
 * along a given vector, tags the projectile with the shooter's id, and places both the projectile
 * and an optional muzzle effect using the PrisonGlobals direction helper. Both paths make the
 * projectile ignore the weapon's collider when one is set, and both raise OnProjectileSpawned.
 */
using RoboRyanTron.Unite2017.Variables;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shoots single projectile in a direction after being enabled by another script
///
/// </summary>
public class OneDirectionProjectileSpawner : MonoBehaviour
{

    /// <summary>
    /// Used only by the parameterless Spawn; the X and Y pairs below feed the direction helper in
    /// the other overload.
    /// </summary>
    public float MuzzleDistance = 0.25f;
    public float MuzzleEffectDistanceX;
    public float MuzzleDistanceX = 0.25f;

    public float MuzzleEffectDistanceY;
    public float MuzzleDistanceY = 0.25f;
    public FloatReference MuzlleForce;
    public Projectile Projectile;
    public GameObject MuzzleEffect;
    public UnityEvent OnProjectileSpawned;
    public PrefabFactory Factory;
    public Weapon Weapon;


    public void Spawn()
    {
        // Spawn projectile
        Projectile _newProjectile = Factory.CreateGameObject<Projectile>(Projectile.gameObject, transform.position + transform.up * MuzzleDistance);
        if (Weapon != null && Weapon.IgnoredCollider != null)
        {
            _newProjectile.IgnoreCollider(Weapon.IgnoredCollider);

        }
        // transform.up has unit length, so the impulse equals MuzlleForce.
        _newProjectile.RigidBody.AddForce(transform.up * MuzlleForce, ForceMode2D.Impulse);
        OnProjectileSpawned.Invoke();

    }

    public void Spawn(Vector2 _shootVector ,int _shooterplayerId)
    {
        // Spawn projectile
        Projectile _newProjectile = Factory.CreateGameObject<Projectile>(Projectile.gameObject, gameObject.transform.position);
        _newProjectile.ShooterPlayerId = _shooterplayerId;
        if ( Weapon != null && Weapon.IgnoredCollider != null)
        {
            _newProjectile.IgnoreCollider(Weapon.IgnoredCollider);

        }
       

        PrisonGlobals.PrisonGlobals.AddDistanceAndRotateByDirectionVector(_newProjectile.transform, _shootVector, MuzzleDistanceX, MuzzleDistanceY);
        if (MuzzleEffect!=null)
        {
            GameObject _newMuzzle = Factory.CreateGameObject(MuzzleEffect, gameObject.transform);
            PrisonGlobals.PrisonGlobals.AddDistanceAndRotateByDirectionVector(_newMuzzle.transform, _shootVector, MuzzleEffectDistanceX, MuzzleEffectDistanceY);
        }
        // The shoot vector is not normalized, so its length scales the push: a vector of length 2
        // with force 5 gives an impulse of 10.
        _newProjectile.RigidBody.AddForce(_shootVector * MuzlleForce, ForceMode2D.Impulse);
        OnProjectileSpawned.Invoke();
    }
}
