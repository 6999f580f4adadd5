using UnityEngine;

/// <summary>
/// Stands in its ChairsSet while enabled.
/// </summary>
public class Chair : MonoBehaviour
{
    public ChairsSet ChairsSet;

    /// <summary>
    /// Reachable until a room says otherwise.
    /// </summary>
    public bool IsChairReachable = true;
    public bool IsTaken;

    public void OnEnable()
    {
        ChairsSet.Add(this);
    }

    public void OnDisable()
    {
        ChairsSet.Remove(this);
    }
}
