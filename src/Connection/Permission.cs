/*
 * Tracks which Permission values a user has been granted. Every enum member starts mapped to
 * false, and listed ones are flipped to true. Playing needs only PUBLIC_PROFILE.
 */
using System;
using System.Collections.Generic;

namespace Connection
{
    public enum Permission
    {
        PUBLIC_PROFILE,
        USER_FRIENDS
    }

    public class PermissionList
    {
        public Dictionary<Permission, bool> permissions = new Dictionary<Permission, bool>();

        public PermissionList()
        {
            foreach (Permission p in Enum.GetValues(typeof(Permission)))
            {
                permissions.Add(p, false);
            }
        }

        public void SetPermissions(List<Permission> list)
        {
            // Only sets entries to true, so permissions granted earlier stay granted and
            // duplicates in the list are harmless.
            foreach (Permission s in list)
            {
                permissions[s] = true;
            }
        }

        public bool AreAcceptableToPlay()
        {
            return Contains(Permission.PUBLIC_PROFILE);
        }

        public bool Contains(Permission permission)
        {
            bool granted;
            return permissions.TryGetValue(permission, out granted) && granted;
        }
    }
}
