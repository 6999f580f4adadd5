using System.Collections.Generic;
using RoboRyanTron.Unite2017.Sets;
using UnityEngine;

public class HumanOrAIControllableSet : RuntimeSet<HumanOrAIControllable>
{
    /// <summary>
    /// A random member that can be switched to this player; null when there is none.
    /// </summary>
    public HumanOrAIControllable GetRandomWhichCanBeSwitchedToPlayer(int _playerId)
    {
        List<HumanOrAIControllable> _candidates = new List<HumanOrAIControllable>();
        foreach (HumanOrAIControllable _item in Items)
        {
            if (_item.CanBeSwitchedToPlayer(_playerId))
            {
                _candidates.Add(_item);
            }
        }
        if (_candidates.Count > 0)
        {
            return _candidates[Random.Range(0, _candidates.Count)];
        }
        return null;
    }
}
