// Stand-in for the Unity engine's player loop: the host (the example and the tests) steps frames
// through Engine, which sends the scripts their messages in Unity's order (Awake and OnEnable on
// activation, Start before the first Update, Update, coroutines, OnDisable) and destroys objects at
// the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> DestroyQueue = new List<Object>();
        internal static readonly List<AsyncOperation> Operations = new List<AsyncOperation>();
        internal static bool QuitRequested;
        static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>
        /// Forgets every object and starts again at time 0 with one empty scene.
        /// </summary>
        public static void Reset()
        {
            Components.Clear();
            Coroutines.Clear();
            DestroyQueue.Clear();
            Operations.Clear();
            QuitRequested = false;
            Time.Now = 0;
            Time.frameCount = 0;
            SceneManager.Reset();
            Physics2D.Reset();
            DG.Tweening.Tweener.Active.Clear();
            Rewired.ReInput.players.Players.Clear();
        }

        /// <summary>
        /// Runs frames until the given game time has passed or Application.Quit is called.
        /// </summary>
        public static void Run(float _seconds, float _deltaTime = 1f / 60f)
        {
            double _end = Time.Now + _seconds - 1e-6;
            while (Time.Now < _end && !QuitRequested)
            {
                Step(_deltaTime);
            }
        }

        public static void Step(float _deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.Now += _deltaTime;
            // Physics runs once per frame, with the frame's delta time and before Start and
            // Update. Unity instead steps it on a fixed timestep alongside FixedUpdate.
            Physics2D.Simulate(_deltaTime);
            MonoBehaviour[] _behaviours = Components.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour _behaviour in _behaviours)
            {
                if (_behaviour.Enabled && !_behaviour.Started)
                {
                    _behaviour.Started = true;
                    Call(_behaviour, "Start");
                }
            }
            foreach (MonoBehaviour _behaviour in _behaviours)
            {
                if (_behaviour.Enabled && _behaviour.Started)
                {
                    Call(_behaviour, "Update");
                }
            }
            foreach (Coroutine _coroutine in Coroutines.ToArray())
            {
                if (!_coroutine.Done && Time.frameCount >= _coroutine.ResumeFrame && Time.Now >= _coroutine.ResumeTime)
                {
                    Advance(_coroutine);
                }
            }
            Coroutines.RemoveAll(_coroutine => _coroutine.Done);
            DG.Tweening.Tweener.UpdateAll(_deltaTime);
            foreach (AsyncOperation _operation in Operations.ToArray())
            {
                if (_operation.StartFrame < Time.frameCount)
                {
                    Operations.Remove(_operation);
                    _operation.Finish();
                }
            }
            Object[] _destroyed = DestroyQueue.ToArray();
            DestroyQueue.Clear();
            foreach (Object _object in _destroyed)
            {
                DestroyNow(_object);
            }
        }

        internal static void Advance(Coroutine _coroutine)
        {
            bool _running;
            try
            {
                _running = _coroutine.Routine.MoveNext();
            }
            catch (Exception _exception)
            {
                Debug.LogError(_exception);
                _running = false;
            }
            if (!_running)
            {
                _coroutine.Done = true;
                return;
            }
            _coroutine.ResumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds sets a time to wait for. A yielded Coroutine, a nested
            // IEnumerator or any other value waits just one frame here, while Unity waits for a
            // yielded coroutine or IEnumerator to finish.
            _coroutine.ResumeTime = _coroutine.Routine.Current is WaitForSeconds _wait ? Time.Now + _wait.Seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour _owner)
        {
            foreach (Coroutine _coroutine in Coroutines)
            {
                _coroutine.Done |= _coroutine.Owner == _owner;
            }
        }

        /// <summary>
        /// An instance method of the type or its bases, public or not; a count of -1 takes any.
        /// </summary>
        internal static MethodInfo FindMethod(Type _type, string _name, int _parameterCount)
        {
            if (!Methods.TryGetValue((_type, _name, _parameterCount), out MethodInfo _method))
            {
                for (Type _declaring = _type; _declaring != null && _method == null; _declaring = _declaring.BaseType)
                {
                    _method = _declaring.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(_candidate => _candidate.Name == _name && (_parameterCount < 0 || _candidate.GetParameters().Length == _parameterCount));
                }
                Methods[(_type, _name, _parameterCount)] = _method;
            }
            return _method;
        }

        /// <summary>
        /// Sends a message the way Unity does: when the script has the method; an exception is logged.
        /// </summary>
        internal static void Call(MonoBehaviour _behaviour, string _name, params object[] _arguments)
        {
            MethodInfo _method = FindMethod(_behaviour.GetType(), _name, _arguments.Length);
            try
            {
                _method?.Invoke(_behaviour, _arguments);
            }
            catch (TargetInvocationException _exception)
            {
                Debug.LogError(_exception.InnerException);
            }
        }

        internal static void SendMessage(GameObject _target, string _name, object _argument)
        {
            foreach (MonoBehaviour _behaviour in _target.Components.OfType<MonoBehaviour>().ToArray())
            {
                Call(_behaviour, _name, _argument);
            }
        }

        internal static void ActiveChanged(GameObject _gameObject, bool _wasActive)
        {
            if (!_wasActive)
            {
                Enable(_gameObject);
            }
            else if (!_gameObject.activeInHierarchy)
            {
                Disable(_gameObject);
            }
        }

        /// <summary>
        /// Awake then OnEnable for every script of an active hierarchy that has not had them.
        /// </summary>
        internal static void Enable(GameObject _gameObject)
        {
            if (!_gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour _behaviour in _gameObject.Components.OfType<MonoBehaviour>().ToArray())
            {
                if (!_behaviour.Awoken)
                {
                    _behaviour.Awoken = true;
                    Call(_behaviour, "Awake");
                }
                if (!_behaviour.Enabled && _gameObject.activeInHierarchy)
                {
                    _behaviour.Enabled = true;
                    Call(_behaviour, "OnEnable");
                }
            }
            foreach (Transform _child in _gameObject.transform.Children.ToArray())
            {
                Enable(_child.gameObject);
            }
        }

        static void Disable(GameObject _gameObject)
        {
            foreach (MonoBehaviour _behaviour in _gameObject.Components.OfType<MonoBehaviour>().ToArray())
            {
                Disable(_behaviour);
            }
            foreach (Transform _child in _gameObject.transform.Children.ToArray())
            {
                Disable(_child.gameObject);
            }
        }

        static void Disable(MonoBehaviour _behaviour)
        {
            if (_behaviour.Enabled)
            {
                _behaviour.Enabled = false;
                StopCoroutines(_behaviour);
                Call(_behaviour, "OnDisable");
            }
        }

        /// <summary>
        /// OnDestroy is never sent here, unlike Unity, which calls it on each awoken script of a
        /// destroyed object or component. Destroying a Transform does nothing here, where Unity
        /// also refuses but logs an error.
        /// </summary>
        internal static void DestroyNow(Object _object)
        {
            if (_object is GameObject _gameObject && _gameObject != null)
            {
                Disable(_gameObject);
                _gameObject.transform.parent?.Children.Remove(_gameObject.transform);
                _gameObject.transform.RootScene()?.Roots.Remove(_gameObject);
                MarkDestroyed(_gameObject);
            }
            else if (_object is Component _component && _component != null && !(_component is Transform))
            {
                if (_component is MonoBehaviour _behaviour)
                {
                    Disable(_behaviour);
                }
                _component.gameObject.Components.Remove(_component);
                Components.Remove(_component);
                _component.IsDestroyed = true;
            }
        }

        static void MarkDestroyed(GameObject _gameObject)
        {
            _gameObject.IsDestroyed = true;
            foreach (Component _component in _gameObject.Components)
            {
                Components.Remove(_component);
                _component.IsDestroyed = true;
            }
            foreach (Transform _child in _gameObject.transform.Children)
            {
                MarkDestroyed(_child.gameObject);
            }
        }
    }
}
