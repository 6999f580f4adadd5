using RoboRyanTron.Unite2017.Sets;
using UnityEngine;

public class SpawnAreasSet : RuntimeSet<SpawnArea>
{
    /// <summary>
    /// A random area; null when the set is empty.
    /// </summary>
    public SpawnArea GetRandomArea()
    {
        if (Items.Count > 0)
        {
            return Items[Random.Range(0, Items.Count)];
        }
        return null;
    }
}
