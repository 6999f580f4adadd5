/*
 * Orders one nearby receiver to sit. It scans the colliders within OrderRadius, skipping this
 * object's own. The first receiver that was not ordered recently gets the order at once. If every
 * receiver found was ordered recently, one of them is picked at random instead. OnOrdersYelled is
 * raised on every call, even when no receiver was found.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class OrderToSitGiver : MonoBehaviour {


    public float OrderRadius;
    public UnityEvent OnOrdersYelled;


    public void YellOrders()
    {

        List<OrderToSitReciever> _recievers = new List<OrderToSitReciever>();
        Collider2D[] c = Physics2D.OverlapCircleAll(gameObject.transform.position, OrderRadius);
        foreach (var nextCollider in c)
        {
            if (nextCollider.gameObject != gameObject)
            {
                OrderToSitReciever _reciever = nextCollider.gameObject.GetComponentInChildren<OrderToSitReciever>();
                if (_reciever!= null)
                {
                    if (!_reciever.RecentlyRecievedOrder)
                    {
                        _reciever.OrderToSit();
                        // Emptied before leaving the loop so that the random fallback below does
                        // not order a second receiver.
                        _recievers.Clear();
                        break;
                    }
                    else
                    {
                        // A receiver with several colliders in range is added once per collider,
                        // which raises its chance in the random pick.
                        _recievers.Add(_reciever);
                    }
                }
            }

        }
        if (_recievers.Count > 0)
        {
            _recievers[Random.Range(0, _recievers.Count)].OrderToSit();
        }

        OnOrdersYelled.Invoke();
    }
}
