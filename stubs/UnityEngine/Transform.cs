// Stand-in for the Unity engine's Transform: local position, rotation and scale under a parent, with
// the world values following the whole parent chain.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public int childCount => Children.Count;

        /// <summary>
        /// An index outside the children throws the list's ArgumentOutOfRangeException here; Unity
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int _index)
        {
            return Children[_index];
        }

        public void SetParent(Transform _parent)
        {
            SetParent(_parent, true);
        }

        /// <summary>
        /// A transform left without a parent becomes a root of its former scene, or of the active one.
        /// </summary>
        internal void SetParent(Transform _parent, bool _worldPositionStays)
        {
            Vector3 _position = position;
            Quaternion _rotation = rotation;
            bool _wasActive = gameObject.activeInHierarchy;
            SceneData _scene = RootScene();
            if (parentTransform != null)
            {
                parentTransform.Children.Remove(this);
            }
            _scene?.Roots.Remove(gameObject);
            parentTransform = _parent;
            if (_parent != null)
            {
                _parent.Children.Add(this);
            }
            else
            {
                gameObject.Scene = _scene ?? SceneManager.Active;
                gameObject.Scene.Roots.Add(gameObject);
            }
            // Only position and rotation are restored here, with localScale kept as it was; Unity
            // also changes the local scale so that the world scale stays the same.
            if (_worldPositionStays)
            {
                position = _position;
                rotation = _rotation;
            }
            Engine.ActiveChanged(gameObject, _wasActive);
        }

        internal SceneData RootScene()
        {
            return parentTransform == null ? gameObject.Scene : parentTransform.RootScene();
        }

        internal Vector3 TransformPoint(Vector3 _point)
        {
            Vector3 _scaled = new Vector3(_point.x * localScale.x, _point.y * localScale.y, _point.z * localScale.z);
            Vector3 _inParent = localPosition + localRotation * _scaled;
            return parentTransform == null ? _inParent : parentTransform.TransformPoint(_inParent);
        }

        internal Vector3 InverseTransformPoint(Vector3 _point)
        {
            Vector3 _inParent = parentTransform == null ? _point : parentTransform.InverseTransformPoint(_point);
            Vector3 _local = Quaternion.Inverse(localRotation) * (_inParent - localPosition);
            return new Vector3(_local.x / localScale.x, _local.y / localScale.y, _local.z / localScale.z);
        }
    }
}
