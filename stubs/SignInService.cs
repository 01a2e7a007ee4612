// Stand-in for the sign-in service (a social network's login and graph), which is not rebuilt: it
// answers, through callbacks, from the users that its caller registers with it.
using System;
using System.Collections.Generic;

namespace SignIn
{
    public static class SignInService
    {
        private class Account
        {
            public string name;
            public List<string> permissions;
            public List<string> friends;
        }

        private static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();

        /// <summary>
        /// Where the users' pictures are served from; runs and tests point it at this machine.
        /// </summary>
        public static string pictureAddress = "http://127.0.0.1:8080/pictures/";

        public static void Register(string uid, string name, List<string> permissions, List<string> friends)
        {
            accounts[uid] = new Account { name = name, permissions = permissions, friends = friends };
        }

        /// <summary>
        /// An unknown uid gets no answer.
        /// </summary>
        public static void AskForName(string uid, Action<string> onName)
        {
            Account account;
            if (accounts.TryGetValue(uid, out account))
                onName(account.name);
        }

        public static void AskForPermissions(string uid, Action<List<string>> onPermissions)
        {
            Account account;
            if (accounts.TryGetValue(uid, out account))
                onPermissions(new List<string>(account.permissions));
        }

        public static void AskForFriends(string uid, Action<List<string>> onFriends)
        {
            Account account;
            if (accounts.TryGetValue(uid, out account))
                onFriends(new List<string>(account.friends));
        }

        public static string GetPictureUrl(string uid)
        {
            return pictureAddress + uid + ".png";
        }
    }
}
