/*
 * Creates copies of ObjectToSpawn through the factory at a random point of a random spawn area. It
 * applies that area's flips and rotation, adds a random suffix to the name, raises OnObjectSpawned
 * and records the object in ObjectsList. The parameterless Spawn respects MaxObjectsSpawned by
 * counting list entries that are still alive, and a limit of zero or below means no limit. The
 * overload that takes a set skips the limit and uses the given set, or the default set when the
 * argument is null. With EachAreaCanBeUsedOnlyOnce set, the chosen area's object is deactivated
 * after use.
 */
using System.Collections.Generic;
using UnityEngine;
using RoboRyanTron.Unite2017.Events;
using RoboRyanTron.Unite2017.Variables;
using UnityEngine.Events;

public class ObjectInAreaSpawner : MonoBehaviour {

    /// <summary>
    /// Serializable subclass so the inspector can show and wire a GameObject-typed event.
    /// </summary>
    [System.Serializable]
    public class UnityEvent_GameObject : UnityEvent<GameObject> { }

    public PrefabFactory Factory;
    public SpawnAreasSet SpawnAreaSet;
    public GameObject ObjectToSpawn;
    public List<GameObject> ObjectsList;
    public IntReference MaxObjectsSpawned;
    public bool EachAreaCanBeUsedOnlyOnce;

    public bool SpawnAllUponStartup;

    public UnityEvent_GameObject OnObjectSpawned;

    // Use this for initialization
    public void Start () {
        if (SpawnAllUponStartup) {
            // With a limit of zero or below, this loop does not run and nothing spawns at startup,
            // even though the limit then means no limit.
            for (int i = 0; i < MaxObjectsSpawned; i++)
            {
               SpawnObject();
            }
        }
	}

    public GameObject Spawn(SpawnAreasSet _areaSet)
    {
       

        // A null argument falls back to the default set, so callers may pass null.
        SpawnArea _randomArea = (_areaSet != null ? _areaSet : SpawnAreaSet).GetRandomArea();
        if (_randomArea != null)
        {
            GameObject _newPrefab = Factory.CreateGameObject(ObjectToSpawn, _randomArea.GetRandomPoint());
            if (_randomArea.FlipXSpawnedObjects)
            {
                // Negating the x scale mirrors the object; applied after creation, so it compounds
                // with any scale the prefab already has.
                _newPrefab.transform.localScale = new Vector3(_newPrefab.transform.localScale.x * -1, _newPrefab.transform.localScale.y, _newPrefab.transform.localScale.z);
            }
            if (_randomArea.FlipYSpawnedObjects)
            {
                _newPrefab.transform.localScale = new Vector3(_newPrefab.transform.localScale.x, _newPrefab.transform.localScale.y * -1, _newPrefab.transform.localScale.z);
            }
            if (_randomArea.RotateAmoutSpawnedObject>0)
            {
                // Replaces the local rotation with the area's angle, in degrees, about the z axis;
                // only positive angles apply, so 0 or below keeps the prefab's rotation.
                _newPrefab.transform.localRotation=Quaternion.AngleAxis(_randomArea.RotateAmoutSpawnedObject, Vector3.forward);
            }


            // Integer Random.Range excludes its maximum, so the suffix is 0 to 99999; suffixes can
            // repeat, so names are not guaranteed unique.
            _newPrefab.name = _newPrefab.name + "_" + Random.Range(0, 100000);
            // Listeners receive the object before it is added to ObjectsList.
            OnObjectSpawned.Invoke(_newPrefab);
            ObjectsList.Add(_newPrefab);
            if (EachAreaCanBeUsedOnlyOnce)
            {
                _randomArea.gameObject.SetActive(false);
            }
            return _newPrefab;
        }
        return null;
    }

    public GameObject Spawn()
    {
        // Example: limit 3, with four list entries of which two were destroyed, counts 2 live
        // objects, so one more spawn is allowed.
        if (MaxObjectsSpawned > 0 )
        {

            if (GetSpawnedObjectsCount() < MaxObjectsSpawned)
            {


                SpawnArea _randomArea = SpawnAreaSet.GetRandomArea();
                if (_randomArea != null)
                {
                    GameObject _newPrefab = Factory.CreateGameObject(ObjectToSpawn, _randomArea.GetRandomPoint());
                    if (_randomArea.FlipXSpawnedObjects)
                    {
                        _newPrefab.transform.localScale = new Vector3(_newPrefab.transform.localScale.x * -1, _newPrefab.transform.localScale.y, _newPrefab.transform.localScale.z);
                    }
                    if (_randomArea.FlipYSpawnedObjects)
                    {
                        _newPrefab.transform.localScale = new Vector3(_newPrefab.transform.localScale.x, _newPrefab.transform.localScale.y * -1, _newPrefab.transform.localScale.z);
                    }
                    if (_randomArea.RotateAmoutSpawnedObject > 0)
                    {
                        _newPrefab.transform.localRotation = Quaternion.AngleAxis(_randomArea.RotateAmoutSpawnedObject, Vector3.forward);
                    }
                    _newPrefab.name = _newPrefab.name + "_" + Random.Range(0, 100000);
                    OnObjectSpawned.Invoke(_newPrefab);
                    ObjectsList.Add(_newPrefab);
                    if (EachAreaCanBeUsedOnlyOnce)
                    {
                        _randomArea.gameObject.SetActive(false);
                    }
                    return _newPrefab;
                }
                // With no area returned there is nothing to spawn, and the caller gets null, as it
                // does at the limit.
                return null;
            }
            else
            {
                return null;
            }
        }
        else
        {
            SpawnArea _randomArea = SpawnAreaSet.GetRandomArea();
            if (_randomArea != null)
            {
                GameObject _newPrefab = Factory.CreateGameObject(ObjectToSpawn, _randomArea.GetRandomPoint());
                if (_randomArea.FlipXSpawnedObjects)
                {
                    _newPrefab.transform.localScale = new Vector3(_newPrefab.transform.localScale.x * -1, _newPrefab.transform.localScale.y, _newPrefab.transform.localScale.z);
                }
                // Rotation and scale are separate transform fields, so applying rotation before
                // the y flip here gives the same result as the other branches.
                if (_randomArea.RotateAmoutSpawnedObject > 0)
                {
                    _newPrefab.transform.localRotation = Quaternion.AngleAxis(_randomArea.RotateAmoutSpawnedObject, Vector3.forward);
                }
                if (_randomArea.FlipYSpawnedObjects)
                {
                    _newPrefab.transform.localScale = new Vector3(_newPrefab.transform.localScale.x, _newPrefab.transform.localScale.y * -1, _newPrefab.transform.localScale.z);
                }
                _newPrefab.name = _newPrefab.name + "_" + Random.Range(0, 100000);
                OnObjectSpawned.Invoke(_newPrefab);
                ObjectsList.Add(_newPrefab);
                if (EachAreaCanBeUsedOnlyOnce)
                {
                    _randomArea.gameObject.SetActive(false);
                }
                return _newPrefab;
            }
            return null;
        }
    }

    public void SpawnObject()
    {
        Spawn();
    }

    /// <summary>
    /// Unity's overloaded null check treats destroyed objects as null, so destroyed entries stay in
    /// the list but drop out of the count.
    /// </summary>
    private int GetSpawnedObjectsCount()
    {
        int count = 0;
        for (int i = 0; i < ObjectsList.Count; i++)
        {
            if (ObjectsList[i] != null)
            {
                count++;
            }
        }
        return count;
    }
}
