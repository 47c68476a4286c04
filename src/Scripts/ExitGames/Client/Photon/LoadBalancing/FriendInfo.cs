// ----------------------------------------------------------------------------
// <summary>
//   Container class for info about a friend in a specific room. 
//   Set by OpFindFriends.
// </summary>
// ----------------------------------------------------------------------------

namespace ExitGames.Client.Photon.LoadBalancing
{
    /// <summary>
    /// Container class for info about a friend found in "Find Friend Games", including properties for storage in game.
    /// </summary>
    public class FriendInfo
    {
        /// <summary>Some UI might use this value as name of the player to be shown.</summary>
        public string Name { get; protected internal set; }

        /// <summary>If true, the player is considered online, false when offline.</summary>
        public bool IsOnline { get; protected internal set; }

        /// <summary>
        /// The room tells in which room this player is in. Master Server uses this "special" room name to identify online players.
        /// </summary>
        public string Room { get; protected internal set; }

        /// <summary>Only valid while update friendslist is set by client asking for friends</summary>
        public bool IsInRoom
        {
            get { return !string.IsNullOrEmpty(Room); }
        }

        public override string ToString()
        {
            return string.Format("{0}\t({1})\tin room: '{2}'", Name, this.IsOnline ? "on" : "off", this.Room);
        }
    }
}
