// Stand-in for SAP2D, the pathfinding plug-in: the scripts only hold its agent in a field.
using UnityEngine;

namespace SAP2D
{
    public class SAP2DAgentModified : MonoBehaviour
    {
    }
}
