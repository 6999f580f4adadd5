/*
 * Finds every collider within Radius of the object and reports each one through OnObjectHit with
 * DamageDealerPlayerId. This runs on Start unless DealDamageUponStartup is off, or whenever
 * DealDamage is called. It only reports hits, and listeners decide what a hit does.
 */
using UnityEngine;

public class DealDamageInArea : MonoBehaviour
{
    public float Radius;
    public PrisonGlobals.UnityEvent_Collider2DInt OnObjectHit;
    /// <summary>
    /// Stays -1 unless set, and is passed along unchanged with every hit.
    /// </summary>
    public int DamageDealerPlayerId = -1;
    public bool DealDamageUponStartup = true;

    public void Start()
    {
        if (DealDamageUponStartup)
        {
            DealDamage();
        }
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, Radius);
    }

    public void IgnoreCollider(Collider2D _colliderToIgnore)
    {
        if (_colliderToIgnore != null)
        {
            // Needs a Collider2D on this object; a null argument only logs.
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), _colliderToIgnore);
        }
        else
        {
            Debug.Log("collider to ignore je null");
        }
    }

    public void DealDamage()
    {
        Collider2D[] _collisions= Physics2D.OverlapCircleAll(transform.position, Radius);

        foreach(Collider2D _collision in _collisions)
        {
            OnObjectHit.Invoke(_collision, DamageDealerPlayerId);
        }
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

}
