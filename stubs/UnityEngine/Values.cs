// Stand-in for the Unity engine's value types and static helpers: vectors, quaternions, colours,
// Mathf, Random, Debug, Time, Application, the layer table and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Distance(Vector2 _a, Vector2 _b) => (_a - _b).magnitude;

        public static Vector2 operator +(Vector2 _a, Vector2 _b) => new Vector2(_a.x + _b.x, _a.y + _b.y);

        public static Vector2 operator -(Vector2 _a, Vector2 _b) => new Vector2(_a.x - _b.x, _a.y - _b.y);

        public static Vector2 operator *(Vector2 _a, float _factor) => new Vector2(_a.x * _factor, _a.y * _factor);

        public static Vector2 operator /(Vector2 _a, float _divisor) => new Vector2(_a.x / _divisor, _a.y / _divisor);

        public static implicit operator Vector3(Vector2 _vector) => new Vector3(_vector.x, _vector.y, 0);

        public static implicit operator Vector2(Vector3 _vector) => new Vector2(_vector.x, _vector.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z = 0)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 _a, Vector3 _b) => (_a - _b).magnitude;

        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);

        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);

        public static Vector3 operator *(Vector3 _a, float _factor) => new Vector3(_a.x * _factor, _a.y * _factor, _a.z * _factor);
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>
        /// A turn of the given degrees about the axis.
        /// </summary>
        public static Quaternion AngleAxis(float _angle, Vector3 _axis)
        {
            double _half = _angle * Math.PI / 360;
            // A zero axis divides by a zero magnitude here and gives NaN components, where Unity
            // returns the identity.
            Vector3 _unit = _axis * (float)(Math.Sin(_half) / _axis.magnitude);
            return new Quaternion(_unit.x, _unit.y, _unit.z, (float)Math.Cos(_half));
        }

        internal static Quaternion Inverse(Quaternion _rotation) => new Quaternion(-_rotation.x, -_rotation.y, -_rotation.z, _rotation.w);

        public static Quaternion operator *(Quaternion _a, Quaternion _b)
        {
            return new Quaternion(
                _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
                _a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
                _a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
                _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        public static Vector3 operator *(Quaternion _rotation, Vector3 _point)
        {
            Quaternion _turned = _rotation * new Quaternion(_point.x, _point.y, _point.z, 0) * Inverse(_rotation);
            return new Vector3(_turned.x, _turned.y, _turned.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a = 1)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static Color white => new Color(1, 1, 1);

        public static Color red => new Color(1, 0, 0);

        public static Color green => new Color(0, 1, 0);

        public static Color blue => new Color(0, 0, 1);

        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public const float Rad2Deg = 180 / PI;

        public static float Abs(float _value) => Math.Abs(_value);

        public static float Atan2(float _y, float _x) => (float)Math.Atan2(_y, _x);
    }

    /// <summary>
    /// One generator for the whole game, seeded by InitState so a run can be repeated.
    /// </summary>
    public static class Random
    {
        static System.Random Generator = new System.Random();

        /// <summary>
        /// A seed replays System.Random's sequence, not the numbers Unity's generator gives for the
        /// same seed.
        /// </summary>
        public static void InitState(int _seed)
        {
            Generator = new System.Random(_seed);
        }

        /// <summary>
        /// NextDouble is below 1, so 1 comes up only by rounding to float; Unity's Random.value can
        /// return 1.
        /// </summary>
        public static float value => (float)Generator.NextDouble();

        /// <summary>
        /// The top value is excluded.
        /// </summary>
        public static int Range(int _min, int _max) => _max <= _min ? _min : Generator.Next(_min, _max);

        public static float Range(float _min, float _max) => _min + value * (_max - _min);
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output, with warnings and errors prefixed "Warning: " or "Error:
        /// ", instead of Unity's console and log.
        /// </summary>
        public static void Log(object _message) => Console.WriteLine(_message);

        public static void LogWarning(object _message) => Console.WriteLine("Warning: " + _message);

        public static void LogError(object _message) => Console.WriteLine("Error: " + _message);
    }

    public static class Time
    {
        internal static double Now;

        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// Ends the host's Engine.Run.
        /// </summary>
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// The project's layer table.
    /// </summary>
    public static class LayerMask
    {
        static readonly Dictionary<string, int> Layers = new Dictionary<string, int> { ["Hitbox"] = 8, ["Debris"] = 13 };

        public static int NameToLayer(string _name) => Layers.TryGetValue(_name, out int _layer) ? _layer : -1;

        public static int GetMask(params string[] _names)
        {
            int _mask = 0;
            foreach (string _name in _names)
            {
                // A name not in the table gives -1, and 1 << -1 sets bit 31 here, whereas Unity's
                // GetMask leaves unknown names out.
                _mask |= 1 << NameToLayer(_name);
            }
            return _mask;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string _header)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type Type;

        public RequireComponent(Type _type)
        {
            Type = _type;
        }
    }
}
