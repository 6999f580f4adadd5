using UnityEngine;

public static class Rigidbody2DExtension
{
    /// <summary>
    /// Pushes the body away from the position, with the full force at the position falling to
    /// nothing at the radius.
    /// </summary>
    public static void AddExplosionForce(this Rigidbody2D _body, float _force, Vector2 _position, float _radius)
    {
        Vector2 _away = (Vector2)_body.transform.position - _position;
        float _falloff = 1 - _away.magnitude / _radius;
        if (_falloff > 0)
        {
            _body.AddForce(_away.normalized * (_force * _falloff), ForceMode2D.Impulse);
        }
    }
}
