// Stand-in for the Unity engine's UnityEngine.Events: events whose listeners are called in the order
// they were added, and which Instantiate copies with their listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 _arg0);

    public delegate void UnityAction<T0, T1>(T0 _arg0, T1 _arg1);

    public abstract class UnityEventBase
    {
        readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate _listener)
        {
            listeners.Add(_listener);
        }

        protected Delegate[] Listeners => listeners.ToArray();

        /// <summary>
        /// A copy whose listeners call the targets that the map gives.
        /// </summary>
        internal UnityEventBase Copy(Func<object, object> _map)
        {
            // The copy keeps listeners added with AddListener. In Unity, only persistent listeners
            // are serialized, so runtime listeners do not survive Instantiate.
            var _copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate _listener in listeners)
            {
                object _target = _map(_listener.Target);
                _copy.listeners.Add(_target == _listener.Target ? _listener : Delegate.CreateDelegate(_listener.GetType(), _target, _listener.Method));
            }
            return _copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction _call) => Add(_call);

        public void Invoke()
        {
            foreach (UnityAction _call in Listeners)
            {
                _call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> _call) => Add(_call);

        public void Invoke(T0 _arg0)
        {
            foreach (UnityAction<T0> _call in Listeners)
            {
                _call(_arg0);
            }
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> _call) => Add(_call);

        public void Invoke(T0 _arg0, T1 _arg1)
        {
            foreach (UnityAction<T0, T1> _call in Listeners)
            {
                _call(_arg0, _arg1);
            }
        }
    }
}
