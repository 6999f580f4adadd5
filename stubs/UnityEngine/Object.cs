// Stand-in for the Unity engine (UnityEngine.Object, ScriptableObject, Instantiate): engine objects that
// compare equal to null once destroyed, and Unity's serializer as far as the scripts rely on it, the
// serialized defaults of new objects and the deep copy that Instantiate makes of a prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        internal bool IsDestroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object _a, Object _b)
        {
            bool _aIsNull = _a is null || _a.IsDestroyed;
            bool _bIsNull = _b is null || _b.IsDestroyed;
            return _aIsNull || _bIsNull ? _aIsNull == _bIsNull : ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object _object)
        {
            Engine.DestroyQueue.Add(_object);
        }

        public static GameObject Instantiate(GameObject _original)
        {
            return Serializer.Clone(_original, null, null, null);
        }

        public static GameObject Instantiate(GameObject _original, Transform _parent)
        {
            return Serializer.Clone(_original, _parent, null, null);
        }

        public static GameObject Instantiate(GameObject _original, Vector3 _position, Quaternion _rotation)
        {
            return Serializer.Clone(_original, null, _position, _rotation);
        }
    }
#pragma warning restore CS0660, CS0661

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T _instance = new T();
            Serializer.FillDefaults(_instance);
            return _instance;
        }
    }

    internal static class Serializer
    {
        static FieldInfo[] Fields(Type _type)
        {
            // Only public instance fields count. Unity's serializer also takes private
            // [SerializeField] fields and leaves out public [NonSerialized] ones.
            return _type.GetFields(BindingFlags.Public | BindingFlags.Instance);
        }

        static bool IsSerializableClass(Type _type)
        {
            return _type.IsClass && !_type.IsAbstract && _type.IsDefined(typeof(SerializableAttribute), false) && _type != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(_type) && !typeof(Object).IsAssignableFrom(_type);
        }

        /// <summary>
        /// Fills every null public UnityEvent, List, string or [Serializable] field with a new empty one.
        /// </summary>
        internal static void FillDefaults(object _target)
        {
            foreach (FieldInfo _field in Fields(_target.GetType()))
            {
                Type _type = _field.FieldType;
                // A null array field stays null here, where Unity's serializer gives an empty
                // array.
                bool _isList = _type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>);
                if (_field.GetValue(_target) != null)
                {
                    continue;
                }
                if (_type == typeof(string))
                {
                    _field.SetValue(_target, "");
                }
                else if (_isList || typeof(UnityEventBase).IsAssignableFrom(_type) || IsSerializableClass(_type))
                {
                    object _value = Activator.CreateInstance(_type);
                    FillDefaults(_value);
                    _field.SetValue(_target, _value);
                }
            }
        }

        /// <summary>
        /// Copies the hierarchy, its components and their public fields; references into the copied
        /// hierarchy point at the copies, and the copy wakes up when it is active.
        /// </summary>
        internal static GameObject Clone(GameObject _original, Transform _parent, Vector3? _position, Quaternion? _rotation)
        {
            var _copies = new Dictionary<Object, Object>();
            GameObject _clone = CloneTree(_original, _copies);
            foreach (KeyValuePair<Object, Object> _pair in _copies)
            {
                if (_pair.Key is Component && !(_pair.Key is Transform))
                {
                    CopyFields(_pair.Key, _pair.Value, _copies);
                    FillDefaults(_pair.Value);
                }
            }
            _clone.name = _original.name + "(Clone)";
            _clone.transform.SetParent(_parent, false);
            if (_position.HasValue)
            {
                _clone.transform.position = _position.Value;
                _clone.transform.rotation = _rotation.Value;
            }
            Engine.Enable(_clone);
            return _clone;
        }

        static GameObject CloneTree(GameObject _original, Dictionary<Object, Object> _copies)
        {
            var _clone = new GameObject(_original.name, null);
            _clone.ActiveSelf = _original.activeSelf;
            _clone.layer = _original.layer;
            _clone.transform.localPosition = _original.transform.localPosition;
            _clone.transform.localRotation = _original.transform.localRotation;
            _clone.transform.localScale = _original.transform.localScale;
            _copies[_original] = _clone;
            _copies[_original.transform] = _clone.transform;
            foreach (Component _component in _original.Components)
            {
                if (!(_component is Transform))
                {
                    _copies[_component] = _clone.Attach((Component)Activator.CreateInstance(_component.GetType()));
                }
            }
            for (int i = 0; i < _original.transform.childCount; ++i)
            {
                CloneTree(_original.transform.GetChild(i).gameObject, _copies).transform.SetParent(_clone.transform, false);
            }
            return _clone;
        }

        static void CopyFields(object _from, object _to, Dictionary<Object, Object> _copies)
        {
            foreach (FieldInfo _field in Fields(_from.GetType()))
            {
                if (!typeof(Delegate).IsAssignableFrom(_field.FieldType))
                {
                    _field.SetValue(_to, CopyValue(_field.GetValue(_from), _copies));
                }
            }
        }

        static object CopyValue(object _value, Dictionary<Object, Object> _copies)
        {
            Func<object, object> _map = _target => _target is Object _object && _copies.TryGetValue(_object, out Object _copy) ? _copy : _target;
            if (_value is UnityEventBase _event)
            {
                return _event.Copy(_map);
            }
            if (_value is IList _list && _value.GetType().IsGenericType)
            {
                var _newList = (IList)Activator.CreateInstance(_value.GetType());
                foreach (object _item in _list)
                {
                    _newList.Add(CopyValue(_item, _copies));
                }
                return _newList;
            }
            if (_value != null && IsSerializableClass(_value.GetType()))
            {
                object _newValue = Activator.CreateInstance(_value.GetType());
                CopyFields(_value, _newValue, _copies);
                return _newValue;
            }
            // Arrays and values of unserialized types, such as dictionaries, end up shared with
            // the original here. Unity copies arrays, and an unserialized field keeps whatever the
            // new instance's constructor set.
            return _map(_value);
        }
    }
}
