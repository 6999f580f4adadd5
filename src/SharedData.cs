/*
 * Maps player ids 0 to 3 to red, blue, green and yellow; any other id throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

public static class SharedData
{
    static readonly Color[] PlayerColors = { Color.red, Color.blue, Color.green, Color.yellow };

    public static Color GetPlayerColor(int _playerId)
    {
        return PlayerColors[_playerId];
    }
}
