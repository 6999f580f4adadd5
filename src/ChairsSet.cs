/*
 * Holds the chairs that have added themselves on enable. A chair counts as available when it is
 * reachable and not taken. GetRandomAvailableChair can claim the chair it picks by marking it
 * taken, so a later call skips it.
 */
using System.Collections.Generic;
using RoboRyanTron.Unite2017.Sets;
using UnityEngine;

public class ChairsSet : RuntimeSet<Chair>
{
    public bool IsAnyChairAvailable()
    {
        foreach (Chair _chair in Items)
        {
            if (IsAvailable(_chair))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A random reachable chair that is not taken, marked taken when asked; null when there is none.
    /// </summary>
    public Chair GetRandomAvailableChair(bool _take)
    {
        List<Chair> _available = new List<Chair>();
        foreach (Chair _item in Items)
        {
            if (IsAvailable(_item))
            {
                _available.Add(_item);
            }
        }
        if (_available.Count == 0)
        {
            return null;
        }
        Chair _chair = _available[Random.Range(0, _available.Count)];
        if (_take)
        {
            _chair.IsTaken = true;
        }
        return _chair;
    }

    public Chair GetRandomChair()
    {
        // This ignores reachability and taken chairs. On an empty set Random.Range(0, 0) returns
        // 0, and Items[0] throws.
        return Items[Random.Range(0, Items.Count)];
    }

    static bool IsAvailable(Chair _chair)
    {
        return _chair.IsChairReachable && !_chair.IsTaken;
    }
}
