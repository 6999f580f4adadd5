/*
 * Tells whether any tunnel in the set is owned by the given player; an empty set gives false.
 */
using RoboRyanTron.Unite2017.Sets;

public class EscapeTunnelsSet : RuntimeSet<EscapeTunnel>
{
    public bool DoesPlayerTunnelExist(int _playerId)
    {
        foreach (EscapeTunnel _tunnel in Items)
        {
            if (_tunnel.PlayerOwner == _playerId)
            {
                return true;
            }
        }
        return false;
    }
}
