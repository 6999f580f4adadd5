using System;
using UnityEngine;
using UnityEngine.Events;

namespace PrisonGlobals
{
    [Serializable]
    public class UnityEvent_Int : UnityEvent<int> { }

    [Serializable]
    public class UnityEvent_Float : UnityEvent<float> { }

    [Serializable]
    public class UnityEvent_FloatInt : UnityEvent<float, int> { }

    [Serializable]
    public class UnityEvent_Transform : UnityEvent<Transform> { }

    [Serializable]
    public class UnityEvent_GameObject : UnityEvent<GameObject> { }

    [Serializable]
    public class UnityEvent_Vector2 : UnityEvent<Vector2> { }

    [Serializable]
    public class UnityEvent_Collider2DInt : UnityEvent<Collider2D, int> { }

    [Serializable]
    public class UnityEvent_Collision2DInt : UnityEvent<Collision2D, int> { }

    public static class PrisonGlobals
    {
        /// <summary>
        /// Moves the transform along the direction, distanceX on x and distanceY on y, and turns it
        /// about z so that its right side faces the direction.
        /// </summary>
        public static void AddDistanceAndRotateByDirectionVector(Transform _transform, Vector2 _direction, float _distanceX, float _distanceY)
        {
            Vector2 _unit = _direction.normalized;
            _transform.position += new Vector3(_unit.x * _distanceX, _unit.y * _distanceY);
            _transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(_unit.y, _unit.x) * Mathf.Rad2Deg, Vector3.forward);
        }
    }
}
