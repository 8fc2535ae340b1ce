using System;

namespace BRIBEVEL
{
    /// <summary>
    /// The id of the signed-in player, which the modules tag their calls with; they follow its
    /// changes through PlayerIdChanged.
    /// </summary>
    public static class PlayerProfile
    {
        private static string _playerId;

        public static event Action PlayerIdChanged;

        public static string PlayerId
        {
            get { return _playerId; }
            set
            {
                if (_playerId == value)
                {
                    return;
                }
                _playerId = value;
                PlayerIdChanged?.Invoke();
            }
        }
    }
}
