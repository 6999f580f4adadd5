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
        List<Drain> _others = new List<Drain>();
        foreach (Drain _other in Items)
        {
            if (_other != _drain)
            {
                _others.Add(_other);
            }
        }
        if (_others.Count > 0)
        {
            return _others[Random.Range(0, _others.Count)];
        }
        return null;
    }
}
