/*
 * Holds a character's list of item definitions, which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public List<ItemDefinition> Items = new List<ItemDefinition>();
}
