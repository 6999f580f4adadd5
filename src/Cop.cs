/*
 * Replaces the cop with a corpse: Dead has Factory spawn CorpsePrefab at the current position,
 * then destroys this object.
 */
using UnityEngine;

public class Cop : MonoBehaviour
{
    public PrefabFactory Factory;
    public GameObject CorpsePrefab;

    public Armed Weaponry;

    public ActorDefinition ActorDefinition;

    public void OnEnable()
    {

    }

    public void Dead()
    {
        Factory.CreateGameObject(CorpsePrefab, transform.position);

        Destroy(gameObject);
    }
}
