using RoboRyanTron.Unite2017.Sets;

public class TerminalsSet : RuntimeSet<Terminal>
{
    /// <summary>
    /// The owner's id when every terminal has that one owner, else -1.
    /// </summary>
    public int IsAllTerminalsHackedBySamePlayer()
    {
        if (Items.Count == 0)
        {
            return -1;
        }
        int _owner = Items[0].TerminalOwner;
        return Items.TrueForAll(_terminal => _terminal.TerminalOwner == _owner) ? _owner : -1;
    }
}
