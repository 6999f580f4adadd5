using System.Collections.Generic;
using RoboRyanTron.Unite2017.Sets;
using UnityEngine;

public class DrainSet : RuntimeSet<Drain>
{
    /// <summary>
    /// A random drain other than this one; null when there is none.
    /// </summary>
    public Drain GetRandomOtheDrain(Drain _drain)
    {
        List<Drain> _others = Items.FindAll(_other => _other != _drain);
        return _others.Count > 0 ? _others[Random.Range(0, _others.Count)] : null;
    }
}
