using RoboRyanTron.Unite2017.Sets;
using UnityEngine;

public class SpawnAreasSet : RuntimeSet<SpawnArea>
{
    /// <summary>
    /// A random area; null when the set is empty.
    /// </summary>
    public SpawnArea GetRandomArea()
    {
        return Items.Count > 0 ? Items[Random.Range(0, Items.Count)] : null;
    }
}
