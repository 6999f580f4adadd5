/*
 * A component with no members, used only as a marker.
 */
using UnityEngine;

public class Movable : MonoBehaviour
{
}
