using System.Collections.Generic;
using RoboRyanTron.Unite2017.Events;
using UnityEngine;

/// <summary>
/// One way to play: the players who are convicts and those who are cops, and the scene it is played in.
/// </summary>
public class GameMode : ScriptableObject
{
    public List<int> Convicts = new List<int>();
    public List<int> Cops = new List<int>();

    public string SceneName;
    public bool UnloadPreviousSceneAfterLoad;
    public GameEvent OnGameModeSceneLoadedEventToFire;

    public int NumberOfConvicts
    {
        get
        {
            return Convicts.Count;
        }
    }

    public int NumberOfCops
    {
        get
        {
            return Cops.Count;
        }
    }
}
