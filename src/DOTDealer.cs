/*
 * Applies its DOTDefinition to whatever it collided with, if that collider carries a DOTReciever,
 * credited to the given player id.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;

[RequireComponent(typeof(Collider2D))]
public class DOTDealer : MonoBehaviour
{
    public DOTDefinition DOT;

    public void DealDOT(Collision2D _collision, int _playerId)
    {
        DOTReciever _target = _collision.collider.GetComponent<DOTReciever>();

        if (_target != null)
        {
            _target.RecieveDOT(DOT, _playerId);
        }
    }
}
