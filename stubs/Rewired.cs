// Stand-in for Rewired, the input plug-in: each player's buttons and axes by action name. The host
// presses and releases buttons and sets axes; a button's Down or Up holds only in the next frame,
// the one in which it changed.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerManager players { get; } = new PlayerManager();

        public sealed class PlayerManager
        {
            internal readonly Dictionary<int, Player> Players = new Dictionary<int, Player>();

            /// <summary>
            /// The same Player for the same id; none for a negative id.
            /// </summary>
            public Player GetPlayer(int _playerId)
            {
                if (_playerId >= 0 && !Players.ContainsKey(_playerId))
                {
                    Players[_playerId] = new Player();
                }
                return _playerId >= 0 ? Players[_playerId] : null;
            }
        }
    }

    public class Player
    {
        readonly HashSet<string> held = new HashSet<string>();
        readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();
        readonly Dictionary<string, int> upFrames = new Dictionary<string, int>();
        readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public bool GetButtonDown(string _action) => downFrames.TryGetValue(_action, out int _frame) && _frame == Time.frameCount;

        public bool GetButtonUp(string _action) => upFrames.TryGetValue(_action, out int _frame) && _frame == Time.frameCount;

        public float GetAxis(string _action) => axes.TryGetValue(_action, out float _value) ? _value : 0;

        public void PressButton(string _action)
        {
            if (held.Add(_action))
            {
                downFrames[_action] = Time.frameCount + 1;
            }
        }

        public void ReleaseButton(string _action)
        {
            if (held.Remove(_action))
            {
                upFrames[_action] = Time.frameCount + 1;
            }
        }

        public void SetAxis(string _action, float _value)
        {
            axes[_action] = _value;
        }
    }
}
