/*
 * Spawns copies of ObjectToSpawn through the factory at random points of a single fixed area,
 * applying that area's flips and rotation, with no count limit. At startup it can spawn a random
 * number of objects between the two count references, and then raise OnAllObjectSpawned. Each new
 * object gets a random name suffix, is announced through OnObjectSpawned and is recorded in
 * ObjectsList.
 */
using System.Collections.Generic;
using UnityEngine;
using RoboRyanTron.Unite2017.Events;
using RoboRyanTron.Unite2017.Variables;
using UnityEngine.Events;
using PrisonGlobals;

public class ObjectInSingleAreaSpawner : MonoBehaviour {

    public PrefabFactory Factory;
    public SpawnArea SpawnArea;
    public GameObject ObjectToSpawn;
    public List<GameObject> ObjectsList;
    public IntReference ObjectsCount_Min;
    public IntReference ObjectsCount_Max;

    public bool RandomlyFlipX;

    public bool SpawnAllUponStartup;

    public UnityEvent_GameObject OnObjectSpawned;
    public UnityEvent OnAllObjectSpawned;

    // Use this for initialization
    public void Start () {
        if (SpawnAllUponStartup) {
            // Integer Random.Range excludes its maximum, so the +1 makes Max reachable: Min 2 and
            // Max 4 give 2, 3 or 4 objects.
            int _count = Random.Range(ObjectsCount_Min, ObjectsCount_Max + 1);
            for (int i = 0; i < _count; i++)
            {
               SpawnObject();

            }
            // Raised only on this startup path, after the whole batch; spawns made one at a time
            // later do not raise it.
            OnAllObjectSpawned.Invoke();
        }
	}

    public GameObject Spawn()
    {
       
        GameObject _newPrefab = Factory.CreateGameObject(ObjectToSpawn, SpawnArea.GetRandomPoint());
        if (SpawnArea.FlipXSpawnedObjects)
        {
            _newPrefab.transform.localScale = new Vector3(_newPrefab.transform.localScale.x * -1, _newPrefab.transform.localScale.y, _newPrefab.transform.localScale.z);
        }
        if (SpawnArea.FlipYSpawnedObjects)
        {
            _newPrefab.transform.localScale = new Vector3(_newPrefab.transform.localScale.x, _newPrefab.transform.localScale.y * -1, _newPrefab.transform.localScale.z);
        }
        if (SpawnArea.RotateAmoutSpawnedObject > 0)
        {
            _newPrefab.transform.localRotation = Quaternion.AngleAxis(SpawnArea.RotateAmoutSpawnedObject, Vector3.forward);
        }
        if (RandomlyFlipX)
        {

            // Range(0, 2) returns 0 or 1, so half the objects flip; if the area also flips x, this
            // second flip cancels it.
            if (Random.Range(0,2)==0)
            {
                _newPrefab.transform.localScale = new Vector3(_newPrefab.transform.localScale.x * -1, _newPrefab.transform.localScale.y, _newPrefab.transform.localScale.z);
            }

        }
        _newPrefab.name = _newPrefab.name + "_" + Random.Range(0, 100000);
        OnObjectSpawned.Invoke(_newPrefab);
        ObjectsList.Add(_newPrefab);
        return _newPrefab;

    }


        
   
    public void SpawnObject()
    {
        Spawn();
    }

    /// <summary>
    /// Counts entries still alive; destroyed objects compare equal to null under Unity's equality.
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
