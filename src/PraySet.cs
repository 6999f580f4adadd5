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
        List<Pray> _disabled = Items.FindAll(_pray => !_pray.IsEnabled);
        return _disabled.Count > 0 ? _disabled[Random.Range(0, _disabled.Count)] : null;
    }
}
