// Stand-in for RoboRyanTron.Unite2017, a published ScriptableObject architecture that no registry
// serves: shared variables, events and runtime sets kept in assets.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace RoboRyanTron.Unite2017.Variables
{
    public class FloatVariable : ScriptableObject
    {
        public float Value;
    }

    public class IntVariable : ScriptableObject
    {
        public int Value;
    }

    /// <summary>
    /// A constant, or the value of a FloatVariable asset.
    /// </summary>
    [Serializable]
    public class FloatReference
    {
        public bool UseConstant = true;
        public float ConstantValue;
        public FloatVariable Variable;

        public FloatReference()
        {
        }

        public FloatReference(float _value)
        {
            ConstantValue = _value;
        }

        public float Value => UseConstant ? ConstantValue : Variable.Value;

        public static implicit operator float(FloatReference _reference) => _reference.Value;
    }

    [Serializable]
    public class IntReference
    {
        public bool UseConstant = true;
        public int ConstantValue;
        public IntVariable Variable;

        public IntReference()
        {
        }

        public IntReference(int _value)
        {
            ConstantValue = _value;
        }

        public int Value => UseConstant ? ConstantValue : Variable.Value;

        public static implicit operator int(IntReference _reference) => _reference.Value;
    }
}

namespace RoboRyanTron.Unite2017.Events
{
    public class GameEvent : ScriptableObject
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void RegisterListener(UnityAction _listener) => listeners.Add(_listener);

        public void Raise() => Array.ForEach(listeners.ToArray(), _listener => _listener());
    }

    public class GameEvent_Int : ScriptableObject
    {
        readonly List<UnityAction<int>> listeners = new List<UnityAction<int>>();

        public void RegisterListener(UnityAction<int> _listener) => listeners.Add(_listener);

        public void Raise(int _value) => Array.ForEach(listeners.ToArray(), _listener => _listener(_value));
    }
}

namespace RoboRyanTron.Unite2017.Sets
{
    public class RuntimeSet<T> : ScriptableObject
    {
        public List<T> Items = new List<T>();

        public void Add(T _item)
        {
            if (!Items.Contains(_item))
            {
                Items.Add(_item);
            }
        }

        public void Remove(T _item)
        {
            Items.Remove(_item);
        }
    }
}

namespace RoboRyanTron.Unite2017.Debugging
{
    /// <summary>
    /// EscapeTunnel and GameOverResolver name this namespace and use nothing in it; a namespace
    /// exists for them only with a type in it.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
