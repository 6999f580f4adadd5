/*
 * Keeps a list of game objects whose colliders overlap this trigger, and lets callers fire one of
 * two events only when a given object is in that list. With CheckForPlayerProximity set, it also
 * reports the player id of any Actor whose PlayerId is not -1 when it enters or leaves, and passes
 * the entering object to a separate event.
 */
using UnityEngine;
using System.Collections.Generic;
using RoboRyanTron.Unite2017.Variables;

[RequireComponent(typeof(Collider2D))]
public class ProximityTrigger : MonoBehaviour
{
  public bool CheckForPlayerProximity;

  public PrisonGlobals.UnityEvent_GameObject  OnGameObjectProximityCheckSuccced;
  public PrisonGlobals.UnityEvent_GameObject OnGameObjectProximityCheckSuccced_B;
  public PrisonGlobals.UnityEvent_Int          OnPlayerInProximity;
  public PrisonGlobals.UnityEvent_Int          OnPlayerOutOfProximity;

  public PrisonGlobals.UnityEvent_GameObject   OnPlayerInProximity_GameObject;


  public List<GameObject>                      NearbyObjects = new List<GameObject>();

  public void               CheckIfGameObjectIsInProximity(GameObject _triggerer)
  {
    if (NearbyObjects.Contains(_triggerer))
    {
      OnGameObjectProximityCheckSuccced.Invoke(_triggerer);
    }
  }

  public void CheckIfGameObjectIsInProximity_B(GameObject _triggerer)
  {
    if (NearbyObjects.Contains(_triggerer))
    {
      OnGameObjectProximityCheckSuccced_B.Invoke(_triggerer);
    }
  }

  public void OnTriggerEnter2D(Collider2D collider)
  {
    // An object with several colliders enters once per collider, so it is added only the first
    // time.
    if (!NearbyObjects.Contains(collider.gameObject))
    {
      NearbyObjects.Add(collider.gameObject);
    }

    if (CheckForPlayerProximity)
    {
      // The Actor is looked up on the collider's own object only, not on its parents.
      var actor = collider.GetComponent<Actor>();
      if ((actor != null) && (actor.PlayerId != -1))
      {
        OnPlayerInProximity.Invoke(actor.PlayerId);
        OnPlayerInProximity_GameObject.Invoke(collider.gameObject);
      }
    }
  }

  public void OnTriggerExit2D(Collider2D collider)
  {
    // An object with several colliders is dropped only when none of them still overlaps.
    bool _stillInside = false;
    foreach (Collider2D _other in collider.gameObject.GetComponents<Collider2D>())
    {
      if (_other.IsTouching(GetComponent<Collider2D>()))
      {
        _stillInside = true;
      }
    }
    if (NearbyObjects.Contains(collider.gameObject) && !_stillInside)
    {
      NearbyObjects.Remove(collider.gameObject);
    }

    // The out-of-proximity event fires on each collider exit, even when the object stays in the
    // list because another of its colliders still overlaps.
    if (CheckForPlayerProximity)
    {
      var actor = collider.GetComponent<Actor>();
      if ((actor != null) && (actor.PlayerId != -1))
      {
        OnPlayerOutOfProximity.Invoke(actor.PlayerId);
      }
    }
  }
}
