/*
 * When Parent is called, moves every root object of the active scene, except this one, under this
 * object's transform.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ReParenter : MonoBehaviour
{
  public void Parent()
  {
    var list = new List<GameObject>();

    foreach (var rootObject in SceneManager.GetActiveScene().GetRootGameObjects())
    {
      if (rootObject != gameObject)
      {
        list.Add(rootObject);
      }
    }

    foreach (var rootObject in list)
    {
      rootObject.transform.SetParent(transform);
    }
  }
}
