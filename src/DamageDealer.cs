/*
 * Forwards a fixed DamageAmount, tagged with the attacking player's id, to a DamageReciever on the
 * object that was hit. It ignores objects without one. One overload takes a collision and the
 * other a bare collider, matching the collider-and-id hits that DealDamageInArea reports.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;

public class DamageDealer : MonoBehaviour
{
    public FloatReference DamageAmount;

    public void DealDamage(Collision2D _collision, int _playerId)
    {
        DamageReciever _target = _collision.collider.GetComponent<DamageReciever>();

        if (_target != null)
        {
            Debug.Log("Posilam " + _target.name + " ze jsem mu zpusobil dmg!");
            _target.RecieveDamage(DamageAmount, _playerId);
        }
    }

    public void DealDamage(Collider2D _collider, int _playerId)
    {
        DamageReciever _target = _collider.GetComponent<DamageReciever>();

        if (_target != null)
        {
            Debug.Log("Posilam " + _target.name + " ze jsem mu zpusobil dmg!");
            _target.RecieveDamage(DamageAmount, _playerId);
        }
    }

}
