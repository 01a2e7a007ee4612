/*
 * Holds a user's friends in two independent forms: User objects built by CreateFriends, each
 * immediately asked for its INFO details, and a bare uid list set by CreateFriendsIds.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Connection
{
    public class FriendsList
    {
        List<User> friends = new List<User>();
        List<string> friendsUids = new List<string>();

        public ReadOnlyCollection<User> list { get { return friends.AsReadOnly(); } }
        public ReadOnlyCollection<string> uidsList { get { return friendsUids.AsReadOnly(); } }

        public void CreateFriends(List<string> uids)
        {
            foreach (string uid in uids)
            {
                User f = new User(uid);
                f.AskForData(User.DetailsRangeType.INFO);
                friends.Add(f);
            }
        }

        public void CreateFriendsIds(List<string> uids)
        {
            // Stores the caller's list itself, not a copy.
            friendsUids = uids;
        }
    }
}
