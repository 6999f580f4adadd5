/*
 * An asset type with no members, listed as items by Inventory.
 */
using UnityEngine;

public class ItemDefinition : ScriptableObject
{
}
