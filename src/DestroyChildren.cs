/*
 * Destroys every child of this transform, walking from the last index down to the first.
 */
using UnityEngine;

public class DestroyChildren : MonoBehaviour
{
    public void DestroyEmAll()
    {
        for (int i = transform.childCount - 1; i >= 0; --i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

}
