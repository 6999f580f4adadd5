/*
 * Makes the room's chairs reachable or unreachable to match its door, applying the door's state at
 * start; RoomAvailable is public, so it can be called again later.
 */
using RoboRyanTron.Unite2017.Variables;
using System.Collections.Generic;
using UnityEngine;

public class PrisonRoom : MonoBehaviour {

    public Door RoomDoor;

    public List<Chair> Chairs = new List<Chair>();

    // Use this for initialization
    public void Start()
    {
        RoomAvailable(RoomDoor.IsOpened);
    }


    public void RoomAvailable(bool _isAvailable)
    {

        foreach (var c in Chairs)
        {
            if (c != null)
            {
                c.IsChairReachable = _isAvailable;
            }
        }
    }
}
