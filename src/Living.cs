using UnityEngine;
using UnityEngine.Events;

public class Living : MonoBehaviour
{
    /// <summary>
    /// Tied by the prefab to the object's own death handlers (Cop.Dead, NurseBed.Dead...).
    /// </summary>
    public UnityEvent OnDeath;

    public void Suicide()
    {
        OnDeath.Invoke();
    }
}
