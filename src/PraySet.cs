using System.Collections.Generic;
using RoboRyanTron.Unite2017.Sets;
using UnityEngine;

public class PraySet : RuntimeSet<Pray>
{
    /// <summary>
    /// A random prey that is not enabled yet; null when all are.
    /// </summary>
    public Pray GetRandomPray()
    {
        List<Pray> _disabled = new List<Pray>();
        foreach (Pray _pray in Items)
        {
            if (!_pray.IsEnabled)
            {
                _disabled.Add(_pray);
            }
        }
        if (_disabled.Count > 0)
        {
            return _disabled[Random.Range(0, _disabled.Count)];
        }
        return null;
    }
}
