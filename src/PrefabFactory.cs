using UnityEngine;

/// <summary>
/// Makes the runtime copies of prefabs for spawners, weapons and effects.
/// </summary>
public class PrefabFactory : ScriptableObject
{
    public GameObject CreateGameObject(GameObject _prefab, Vector3 _position)
    {
        return CreateGameObject<GameObject>(_prefab, _position);
    }

    public GameObject CreateGameObject(GameObject _prefab, Transform _parent)
    {
        return Instantiate(_prefab, _parent);
    }

    public T CreateGameObject<T>(GameObject _prefab, Vector3 _position)
    {
        return CreateGameObject<T>(_prefab, _position, _prefab.transform.rotation);
    }

    /// <summary>
    /// Gives back the copy itself when T is GameObject, else the copy's component T.
    /// </summary>
    public T CreateGameObject<T>(GameObject _prefab, Vector3 _position, Quaternion _rotation)
    {
        GameObject _copy = Instantiate(_prefab, _position, _rotation);
        if (_copy is T)
        {
            return (T)(object)_copy;
        }
        return _copy.GetComponent<T>();
    }

    public DOTInjury CreateDOT(DOTDefinition _definition, Transform _target)
    {
        DOTInjury _injury = Instantiate(_definition.DOTPrefab, _target).GetComponent<DOTInjury>();
        _injury.DOTDefinition = _definition;
        return _injury;
    }
}
