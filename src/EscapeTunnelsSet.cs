using RoboRyanTron.Unite2017.Sets;

public class EscapeTunnelsSet : RuntimeSet<EscapeTunnel>
{
    public bool DoesPlayerTunnelExist(int _playerId)
    {
        return Items.Exists(_tunnel => _tunnel.PlayerOwner == _playerId);
    }
}
