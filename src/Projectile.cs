/*
 * A 2D projectile that acts only on its first collision. It raises OnObjectHit with the collision
 * and shooter id, stops its particle emission, hides the listed objects, moves itself to the
 * debris layer and spawns an impact effect through the factory. Later collisions are ignored
 * because AlreadyWentOff stays set, and the object remains until DestroySelf is called.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider2D))]
public class Projectile : MonoBehaviour {

    public SpriteRenderer Model;
    public Rigidbody2D RigidBody;
    public ParticleSystem Particle;

    public List<GameObject> ObjectsToHideUponInpact;
    public GameObject ParticleUponImpact;

    public PrisonGlobals.UnityEvent_Collision2DInt OnObjectHit;

    public PrefabFactory Factory;

    bool AlreadyWentOff = false;
    /// <summary>
    /// The value -1 is kept when no shooter id is assigned, and it is passed as-is in OnObjectHit.
    /// </summary>
    public int ShooterPlayerId = -1;

    public void OnEnable()
    {
    }

	/// <summary>
	/// Lets a caller exclude a collider, such as the shooter's own, from colliding with this
	/// projectile; a null collider only logs.
	/// </summary>
	public void IgnoreCollider (Collider2D _colliderToIgnore) 
    {
		if (_colliderToIgnore !=  null)
        {
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), _colliderToIgnore);
        }
        else
        {
            Debug.Log("collider to ignore je null");
        }
	}
	

    public void Start ()
    {
        if (Particle != null)
        {
            Particle.gameObject.SetActive(true);
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (!AlreadyWentOff)
        {
            OnObjectHit.Invoke(collision,ShooterPlayerId);


            if (Particle != null)
            {
                var em = Particle.emission;
                em.enabled = false;
            }

            foreach (var o in ObjectsToHideUponInpact)
            {
                o.SetActive(false);
            }

            gameObject.layer = 13; // Debris layer
            if (Model != null)
            {
                Model.sortingLayerName = "Debris";
            }

            AlreadyWentOff = true;


            if (ParticleUponImpact != null)
            {
                Factory.CreateGameObject<GameObject>(ParticleUponImpact, gameObject.transform.position, gameObject.transform.localRotation);
            }
        }
      
    }


    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
