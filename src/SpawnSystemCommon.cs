/*
 * SpawnArea is a rectangle of SizeX by SizeY centred on its transform. It joins each listed
 * SpawnAreasSet while enabled, leaves them when disabled, and hands out random points inside
 * itself. SpawnObject creates its prefab through a PrefabFactory at its own position or a given
 * one, and raises OnSpawned after every variant. Three of its variants can also mirror the object
 * along X.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

    public class SpawnArea : MonoBehaviour
    {
        public bool                    FlipXSpawnedObjects;
        public bool                    FlipYSpawnedObjects;
        public float                   RotateAmoutSpawnedObject;

        public float                   SizeX = 1;
        public float                   SizeY = 1;
        public PrefabFactory           Factory;
        public List<SpawnAreasSet>     SpawnAreasSet = new List<SpawnAreasSet>();

    public void OnEnable()
    {
      foreach (var set in SpawnAreasSet)
      {
        set.Add(this);
      }
    }

    public void OnDisable()
    {
      foreach (var set in SpawnAreasSet)
      {
        set.Remove(this);
      }
    }


    public void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, new Vector3(SizeX, SizeY));
       
    }

    public Vector2 GetRandomPoint()
    {
      
       // Random.value lies between 0 and 1, so each offset is between -0.5 and 0.5 times the size;
       // with SizeX 4 the x offset falls between -2 and 2, and the returned Vector2 drops the z
       // coordinate.
       return transform.position + new Vector3((UnityEngine.Random.value -0.5f) * SizeX, (UnityEngine.Random.value-0.5f) * SizeY);
    }
}


    public class SpawnObject : MonoBehaviour
    {
        public GameObject                       ObjectToSpawn;
        
        public PrefabFactory                    Factory;
        
        public bool SpawnOnStart;

        public bool RandomlyFlipX;
       
        
        public UnityEngine.Events.UnityEvent OnSpawned;
        
     
        public void Start ()
        {
            if (SpawnOnStart)
            {
                Spawn();
            }
        }

        public void Spawn()
        {
            var spawned = Factory.CreateGameObject(ObjectToSpawn, transform.position);
            // Random.Range with ints excludes the maximum, so this is a one-in-two chance of
            // negating the x scale.
            if (RandomlyFlipX && UnityEngine.Random.Range(0, 2) == 0)
            {
                   spawned.transform.localScale = new Vector3(spawned.transform.localScale.x * -1, spawned.transform.localScale.y, spawned.transform.localScale.z) ;
            }

            OnSpawned.Invoke();
        }

        /// <summary>
        /// Only the given transform's position is used; its rotation and scale are ignored.
        /// </summary>
        public void SpawnOnLocation(Transform _transform)
        {
            var spawned = Factory.CreateGameObject(ObjectToSpawn, _transform.position);
        
            if (RandomlyFlipX && UnityEngine.Random.Range(0, 2) == 0)
            {
                spawned.transform.localScale = new Vector3(spawned.transform.localScale.x * -1, spawned.transform.localScale.y, spawned.transform.localScale.z);
            }

            OnSpawned.Invoke();
        }


    public void SpawnAndParent()
    {
      var spawned = Factory.CreateGameObject(ObjectToSpawn, transform.position);
      // SetParent keeps the world position, so the object stays where the spawner is.
      spawned.transform.SetParent(transform);

      if (RandomlyFlipX && UnityEngine.Random.Range(0, 2) == 0)
      {

        spawned.transform.localScale = new Vector3(spawned.transform.localScale.x * -1, spawned.transform.localScale.y, spawned.transform.localScale.z);
      }
 

      OnSpawned.Invoke();
    }

    public void SpawnAndGetPropsFromSpawner()
    {
      var spawned = Factory.CreateGameObject(ObjectToSpawn, transform.position);
      // Copies the spawner's local scale and rotation onto the spawned object's local values, with
      // no random flip in this variant.
      spawned.transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
      spawned.transform.localRotation = new Quaternion (transform.localRotation.x, transform.localRotation.y, transform.localRotation.z, transform.localRotation.w );

      OnSpawned.Invoke();
    }
}
