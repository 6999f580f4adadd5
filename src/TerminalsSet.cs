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
        foreach (Terminal _terminal in Items)
        {
            if (_terminal.TerminalOwner != _owner)
            {
                return -1;
            }
        }
        return _owner;
    }
}
