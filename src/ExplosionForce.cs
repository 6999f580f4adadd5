/*
 * Pushes every Rigidbody2D whose collider lies within Radius away from this object's position.
 * This happens on Start unless ExplodeUponStart is off, or whenever Explode is called. Force and
 * Radius go straight to AddExplosionForce.
 */
using UnityEngine;

public class ExplosionForce : MonoBehaviour
{
    public bool ExplodeUponStart = true;
    public float Force = 100f;
    public float Radius = 10f;

    // Use this for initialization
    void Start()
    {
        if (ExplodeUponStart)
        {
            Explode();
        }
    }

    public void Explode()
    {
        Vector2 _position = transform.position;

        Collider2D[] _colliders = Physics2D.OverlapCircleAll(_position, Radius);

        foreach (Collider2D _collider in _colliders)
        {
            // Only a body on the collider's own object is found, and a body with several such
            // colliders in range is pushed once for each.
            Rigidbody2D _rb = _collider.GetComponent<Rigidbody2D>();

            if (_rb != null)
            {
                _rb.AddExplosionForce(Force, _position, Radius);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
