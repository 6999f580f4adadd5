// Stand-in for the Unity engine's 2D physics: circle colliders, bodies that move by their velocity,
// overlap and raycast queries, and the trigger and collision messages of pairs that begin or stop
// to overlap, or lose a collider that is switched off or destroyed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;

        public bool IsTouching(Collider2D _other) => Physics2D.Touches(this, _other);
    }

    /// <summary>
    /// The scripts push bodies only by impulses.
    /// </summary>
    public enum ForceMode2D
    {
        Impulse
    }

    /// <summary>
    /// A body of mass 1.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 _force, ForceMode2D _mode)
        {
            velocity += _force;
        }
    }

    /// <summary>
    /// What a collision message tells: the other collider.
    /// </summary>
    public class Collision2D
    {
        internal Collision2D(Collider2D _other)
        {
            collider = _other;
        }

        public Collider2D collider { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Vector2 point { get; internal set; }

        public float distance { get; internal set; }
    }

    public struct ContactFilter2D
    {
        internal int LayerMask;
        internal bool UseLayerMask;

        public void SetLayerMask(int _layerMask)
        {
            LayerMask = _layerMask;
            UseLayerMask = true;
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> Ignored = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(Collider2D, Collider2D)> Touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            Ignored.Clear();
            Touching.Clear();
        }

        static T[] Live<T>() where T : Component
        {
            return Engine.Components.OfType<T>().Where(_component => _component.gameObject.activeInHierarchy).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 _point, float _radius)
        {
            return Live<Collider2D>().Where(_collider => Vector2.Distance(_collider.transform.position, _point) <= _radius + _collider.radius).ToArray();
        }

        public static Collider2D[] OverlapBoxAll(Vector2 _point, Vector2 _size, float _angle)
        {
            // The angle is ignored, so the box stays axis-aligned, unlike Unity, which rotates it.
            return Live<Collider2D>().Where(_collider =>
            {
                Vector2 _centre = _collider.transform.position;
                var _nearest = new Vector2(
                    Math.Clamp(_centre.x, _point.x - _size.x / 2, _point.x + _size.x / 2),
                    Math.Clamp(_centre.y, _point.y - _size.y / 2, _point.y + _size.y / 2));
                return Vector2.Distance(_nearest, _centre) <= _collider.radius;
            }).ToArray();
        }

        internal static bool Touches(Collider2D _a, Collider2D _b)
        {
            return Touching.Contains((_a, _b)) || Touching.Contains((_b, _a));
        }

        public static void IgnoreCollision(Collider2D _a, Collider2D _b)
        {
            Ignored.Add((_a, _b));
            Ignored.Add((_b, _a));
        }

        /// <summary>
        /// Fills the results nearest first with the colliders of the filter's layers along the ray.
        /// </summary>
        public static int Raycast(Vector2 _origin, Vector2 _direction, ContactFilter2D _filter, RaycastHit2D[] _results, float _distance)
        {
            Vector2 _unit = _direction.normalized;
            var _hits = new List<RaycastHit2D>();
            foreach (Collider2D _collider in Live<Collider2D>())
            {
                if (_filter.UseLayerMask && (_filter.LayerMask & (1 << _collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector2 _offset = _origin - (Vector2)_collider.transform.position;
                float _along = _offset.x * _unit.x + _offset.y * _unit.y;
                float _discriminant = _along * _along - (_offset.x * _offset.x + _offset.y * _offset.y - _collider.radius * _collider.radius);
                float _enter = _discriminant < 0 ? -1 : -_along - (float)Math.Sqrt(_discriminant);
                if (_discriminant >= 0 && -_along + Math.Sqrt(_discriminant) >= 0 && _enter <= _distance)
                {
                    _enter = Math.Max(_enter, 0);
                    _hits.Add(new RaycastHit2D { collider = _collider, point = _origin + _unit * _enter, distance = _enter });
                }
            }
            _hits.Sort((_a, _b) => _a.distance.CompareTo(_b.distance));
            int _count = Math.Min(_hits.Count, _results.Length);
            _hits.CopyTo(0, _results, 0, _count);
            return _count;
        }

        /// <summary>
        /// Moves the bodies, then tells each pair that begins or stops to overlap.
        /// </summary>
        internal static void Simulate(float _deltaTime)
        {
            foreach (Rigidbody2D _body in Live<Rigidbody2D>())
            {
                // Bodies move only by their velocity, with no gravity and no push-back from other
                // colliders, unlike Unity's dynamic bodies.
                _body.transform.position += (Vector3)(_body.velocity * _deltaTime);
            }
            Collider2D[] _colliders = Live<Collider2D>();
            // A pair whose collider was switched off or destroyed: its trigger exit goes to the side still live.
            foreach ((Collider2D _a, Collider2D _b) in Touching.Where(_pair => !_colliders.Contains(_pair.Item1) || !_colliders.Contains(_pair.Item2)).ToArray())
            {
                Touching.Remove((_a, _b));
                if (_a.isTrigger || _b.isTrigger)
                {
                    if (_colliders.Contains(_a))
                    {
                        Engine.SendMessage(_a.gameObject, "OnTriggerExit2D", _b);
                    }
                    if (_colliders.Contains(_b))
                    {
                        Engine.SendMessage(_b.gameObject, "OnTriggerExit2D", _a);
                    }
                }
            }
            // Only OnTriggerEnter2D, OnTriggerExit2D and OnCollisionEnter2D are sent here. Unity
            // also sends OnCollisionExit2D and the Stay messages.
            for (int i = 0; i < _colliders.Length; ++i)
            {
                for (int j = i + 1; j < _colliders.Length; ++j)
                {
                    Collider2D _a = _colliders[i];
                    Collider2D _b = _colliders[j];
                    if (_a.gameObject == _b.gameObject || Ignored.Contains((_a, _b)))
                    {
                        continue;
                    }
                    bool _trigger = _a.isTrigger || _b.isTrigger;
                    if (Vector2.Distance(_a.transform.position, _b.transform.position) < _a.radius + _b.radius)
                    {
                        if (!Touching.Add((_a, _b)))
                        {
                            continue;
                        }
                        // Trigger messages go out even when neither collider has a Rigidbody2D,
                        // which Unity requires for trigger events.
                        if (_trigger)
                        {
                            Engine.SendMessage(_a.gameObject, "OnTriggerEnter2D", _b);
                            Engine.SendMessage(_b.gameObject, "OnTriggerEnter2D", _a);
                        }
                        else if (_a.GetComponent<Rigidbody2D>() != null || _b.GetComponent<Rigidbody2D>() != null)
                        {
                            Engine.SendMessage(_a.gameObject, "OnCollisionEnter2D", new Collision2D(_b));
                            Engine.SendMessage(_b.gameObject, "OnCollisionEnter2D", new Collision2D(_a));
                        }
                    }
                    else if (Touching.Remove((_a, _b)) && _trigger)
                    {
                        Engine.SendMessage(_a.gameObject, "OnTriggerExit2D", _b);
                        Engine.SendMessage(_b.gameObject, "OnTriggerExit2D", _a);
                    }
                }
            }
        }
    }
}
