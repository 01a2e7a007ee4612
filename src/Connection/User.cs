/*
 * Represents one user identified by uid, whose name, permissions, picture and friend uids arrive
 * asynchronously. AskForData schedules the chosen downloads on the Unity thread. Each completion
 * callback stores its data, fires and clears the waiting handlers, then sets its loaded flag.
 * OnPictureReady, OnPermissionsReady and OnFriendsReady let callers run code once the matching
 * data exists, either at once or later. The name download only sets a flag and has no handlers.
 */
using SignIn;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Connection
{
    public class User
    {
        public enum DetailsRangeType
        {
            FULL,
            INFO,
            INFO_AND_PICTURE
        }

        public delegate void OnDataDownloaded();
        public const int PHOTO_WIDTH = 64;
        public const int PHOTO_HEIGHT = 64;
        private const string LOADING_NAME = "Loading...";

        public string uid;
        /// <summary>
        /// Shown as the name until the name download completes.
        /// </summary>
        public string name = LOADING_NAME;
        public Texture2D photo;
        public PermissionList permissions = new PermissionList();
        public FriendsList friends = new FriendsList();

        public bool infoLoaded { get; private set; }
        public bool pictureLoaded { get; private set; }
        public bool permissionsLoaded { get; private set; }
        public bool friendsLoaded { get; private set; }

        public User(string uid)
        {
            this.uid = uid;
        }

        public void AskForData(DetailsRangeType type)
        {
            Utils.InUnityThread.Do(delegate ()
            {
                switch (type)
                {
                    // FULL is the only range that fetches permissions and friends.
                    case DetailsRangeType.FULL:
                        DownloadInfo();
                        DownloadPermissions();
                        DownloadPicture();
                        DownloadFriends();
                        break;

                    case DetailsRangeType.INFO:
                        DownloadInfo();
                        break;

                    case DetailsRangeType.INFO_AND_PICTURE:
                        DownloadInfo();
                        DownloadPicture();
                        break;
                }
            }, true);
        }

        private event OnDataDownloaded onPictureDownloaded;
        /// <summary>
        /// If the picture is already in, the handler runs immediately; otherwise it waits for
        /// OnPictureDownloaded, where it runs once. If the download ends in an error,
        /// WWWTexturesDownloader never calls back, so a waiting handler never runs.
        /// </summary>
        public void OnPictureReady(OnDataDownloaded onPicture)
        {
            if (pictureLoaded)
                onPicture();
            else
                onPictureDownloaded += onPicture;
        }

        private event OnDataDownloaded onPermissionsDownloaded;
        public void OnPermissionsReady(OnDataDownloaded onPermissions)
        {
            if (permissionsLoaded)
                onPermissions();
            else
                onPermissionsDownloaded += onPermissions;
        }

        private event OnDataDownloaded onFriendsDownloaded;
        public void OnFriendsReady(OnDataDownloaded onFriends)
        {
            if (friendsLoaded)
                onFriends();
            else
                onFriendsDownloaded += onFriends;
        }

        /// <summary>
        /// Two User objects with the same uid are equal; for anything else this falls back to
        /// object's reference equality. GetHashCode below hashes the uid so hashing agrees with
        /// this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj is User)
            {
                return uid == (obj as User).uid;
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return uid.GetHashCode();
        }

        private void DownloadInfo()
        {
            SignInService.AskForName(uid, OnNameDownloaded);
        }

        private void DownloadPermissions()
        {
            // Each granted name is upper-cased and parsed as a Permission, e.g. "user_friends"
            // becomes USER_FRIENDS; a name with no matching member makes Enum.Parse throw.
            SignInService.AskForPermissions(uid, granted =>
                OnPermissionsDownloaded(granted.ConvertAll(p => (Permission)Enum.Parse(typeof(Permission), p.ToUpper()))));
        }

        private void DownloadPicture()
        {
            WWWTexturesDownloader.Get.Download(SignInService.GetPictureUrl(uid), PHOTO_WIDTH, PHOTO_HEIGHT, OnPictureDownloaded);
        }

        private void DownloadFriends()
        {
            SignInService.AskForFriends(uid, OnPlayerFriendsDownloaded);
        }

        private void OnNameDownloaded(string username)
        {
            name = username;
            infoLoaded = true;
        }

        private void OnPermissionsDownloaded(List<Permission> permissionsToBeSet)
        {
            permissions.SetPermissions(permissionsToBeSet);
            // Handlers run before permissionsLoaded is set and are then cleared, so each
            // registered handler fires once.
            if (onPermissionsDownloaded != null)
            {
                onPermissionsDownloaded();
                onPermissionsDownloaded = null;
            }
            permissionsLoaded = true;
        }

        private void OnPictureDownloaded(Texture2D picture)
        {
            photo = picture;
            if (onPictureDownloaded != null)
            {
                onPictureDownloaded();
                onPictureDownloaded = null;
            }
            pictureLoaded = true;
        }

        private void OnPlayerFriendsDownloaded(List<string> uids)
        {
            // Only the uid list is filled here; no User objects are created for the friends.
            friends.CreateFriendsIds(uids);
            if(onFriendsDownloaded != null)
            {
                onFriendsDownloaded();
                onFriendsDownloaded = null;
            }
            friendsLoaded = true;
        }
    }
}
