// Stand-in for the Unity engine (GameObject, Component, MonoBehaviour and coroutines): objects made of
// components, active or not in their hierarchy, whose scripts the frame loop in Engine.cs drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal SceneData Scene;

        public GameObject(string _name) : this(_name, SceneManager.Active)
        {
        }

        internal GameObject(string _name, SceneData _scene)
        {
            name = _name;
            transform = (Transform)Attach(new Transform());
            if (_scene != null)
            {
                Scene = _scene;
                _scene.Roots.Add(this);
            }
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public int layer { get; set; }

        public bool activeSelf => ActiveSelf;

        /// <summary>
        /// On a destroyed object this gives false, where Unity throws a MissingReferenceException.
        /// </summary>
        public bool activeInHierarchy => !IsDestroyed && ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool _value)
        {
            bool _wasActive = activeInHierarchy;
            ActiveSelf = _value;
            Engine.ActiveChanged(this, _wasActive);
        }

        internal Component Attach(Component _component)
        {
            _component.gameObject = this;
            Components.Add(_component);
            Engine.Components.Add(_component);
            return _component;
        }

        /// <summary>
        /// Adds first what [RequireComponent] names; an active object wakes the component at once.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type _type)
        {
            foreach (RequireComponent _required in _type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (Components.Find(_component => _required.Type.IsInstanceOfType(_component)) == null)
                {
                    AddComponent(_required.Type);
                }
            }
            Component _added = Attach((Component)Activator.CreateInstance(_type));
            Serializer.FillDefaults(_added);
            Engine.Enable(this);
            return _added;
        }

        public T GetComponent<T>()
        {
            foreach (Component _component in Components)
            {
                if (_component is T _found)
                {
                    return _found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            return Components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Itself first, then its children depth first; inactive objects only when asked.
        /// </summary>
        public T GetComponentInChildren<T>(bool _includeInactive = false)
        {
            T[] _found = GetComponentsInChildren<T>(_includeInactive);
            return _found.Length > 0 ? _found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
        {
            var _found = new List<T>();
            Collect(_found, _includeInactive);
            return _found.ToArray();
        }

        void Collect<T>(List<T> _found, bool _includeInactive)
        {
            if (!_includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component _component in Components)
            {
                if (_component is T _match)
                {
                    _found.Add(_match);
                }
            }
            foreach (Transform _child in transform.Children)
            {
                _child.gameObject.Collect(_found, _includeInactive);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool _includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(_includeInactive);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool Awoken;
        internal bool Enabled;
        internal bool Started;

        /// <summary>
        /// Runs at once up to the first yield.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            // The coroutine starts even on an object that is inactive in its hierarchy, unlike
            // Unity, which logs an error and starts nothing.
            var _coroutine = new Coroutine { Owner = this, Routine = _routine };
            Engine.Coroutines.Add(_coroutine);
            Engine.Advance(_coroutine);
            return _coroutine;
        }

        public Coroutine StartCoroutine(string _methodName)
        {
            return StartCoroutine(_methodName, null);
        }

        /// <summary>
        /// Finds the method by name, private ones included; one that returns no IEnumerator is just called.
        /// </summary>
        public Coroutine StartCoroutine(string _methodName, object _value)
        {
            // A name that matches no method leaves the method null, and the next line throws.
            // Unity logs an error instead.
            MethodInfo _method = Engine.FindMethod(GetType(), _methodName, -1);
            object[] _arguments = _method.GetParameters().Length == 0 ? null : new[] { _value };
            return _method.Invoke(this, _arguments) is IEnumerator _routine ? StartCoroutine(_routine) : null;
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal int ResumeFrame;
        internal double ResumeTime;
        internal bool Done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float _seconds)
        {
            Seconds = _seconds;
        }
    }
}
