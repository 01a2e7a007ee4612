using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Connection;
using SignIn;
using UnityEngine;
using Utils;
using Xunit;

public class ConnectionTests : EngineTest
{
    static readonly byte[] picture = File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, "data/picture.png"));
    readonly HttpListener server = new HttpListener();
    readonly string address;

    /// <summary>
    /// Serves the picture at any path ending in ann.png, on loopback; other paths are not found.
    /// </summary>
    public ConnectionTests()
    {
        // Binding to port 0 makes the system pick a free port. The probe only learns that port's
        // number and is then stopped, so the listener can take the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        server.Prefixes.Add(address);
        server.Start();
        // Requests are answered one at a time on a background task, for as long as the listener
        // keeps listening; Close in Dispose ends it.
        Task.Run(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext context = server.GetContext();
                bool found = context.Request.Url.AbsolutePath.EndsWith("ann.png");
                context.Response.StatusCode = found ? 200 : 404;
                if (found)
                    context.Response.OutputStream.Write(picture);
                context.Response.Close();
            }
        });
        InUnityThread.Init();
    }

    public override void Dispose()
    {
        server.Close();
        base.Dispose();
    }

    [Fact]
    public void UserLoadsFromTheSignInServiceAndAPictureOnLoopback()
    {
        // Pictures are fetched as address + uid + ".png", so ann's picture is ann.png, which the
        // server does serve.
        SignInService.pictureAddress = address;
        SignInService.Register("ann", "Ann", new List<string> { "public_profile", "user_friends" }, new List<string> { "bob" });
        SignInService.Register("bob", "Bob", new List<string>(), new List<string>());
        var user = new User("ann");
        int pictures = 0, permissions = 0, friends = 0;
        user.OnPictureReady(() => pictures++);
        user.OnPermissionsReady(() => permissions++);
        user.OnFriendsReady(() => friends++);

        user.AskForData(User.DetailsRangeType.FULL);
        // The name is checked right after the request, so it must still be the placeholder at that
        // point; the real name is not filled in during the same call.
        Assert.Equal("Loading...", user.name);
        FramesUntil(() => user.pictureLoaded);
        // Two more frames run after the picture has loaded, before the other fields are checked.
        Frames(2);

        Assert.Equal("Ann", user.name);
        Assert.True(user.infoLoaded);
        Assert.True(user.permissions.AreAcceptableToPlay());
        Assert.True(user.permissions.Contains(Permission.USER_FRIENDS));
        Assert.Equal(64, user.photo.width);
        Assert.Equal(new[] { "bob" }, user.friends.uidsList);
        // Each ready callback ran exactly once.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { pictures, permissions, friends });
        // A listener added after the permissions are already ready is called at once, which raises
        // the count to 2.
        user.OnPermissionsReady(() => permissions++);
        Assert.Equal(2, permissions);

        // The list builds its users from uids; after one frame Bob's name comes from his
        // registered account.
        var list = new FriendsList();
        list.CreateFriends(new List<string> { "bob" });
        Host.Frame();
        Assert.Equal("Bob", list.list[0].name);
    }

    [Fact]
    public void FailedPictureIsDroppedWithAWarning()
    {
        // The requested path ends in cid.png rather than ann.png, so the server answers 404.
        SignInService.pictureAddress = address + "missing/";
        SignInService.Register("cid", "Cid", new List<string>(), new List<string>());
        var user = new User("cid");

        user.AskForData(User.DetailsRangeType.INFO_AND_PICTURE);
        // The test waits for the warning that names the failed address. The name still loads,
        // while the loaded flag and the photo stay empty.
        FramesUntil(() => console.ToString().Contains("[Warning] There was problem while loading texturefrom " + address + "missing/cid.png"));

        Assert.Equal("Cid", user.name);
        Assert.False(user.pictureLoaded);
        Assert.Null(user.photo);
    }

    [Fact]
    public void AssetBundleDownloadReportsProgressThenTheBundle()
    {
        var progress = new List<float>();
        byte[] bundleBytes = null;
        bool failedCalledBack = false;

        // The first download takes the served picture as a bundle's bytes. The second names a file
        // that isn't on disk.
        WWWAsynchronousAssetDownloader.Get.Download(address + "ann.png", bundle => bundleBytes = bundle.bytes, progress.Add);
        WWWAsynchronousAssetDownloader.Get.Download("file://" + folder + "/missing", bundle => failedCalledBack = true, percent => { });
        // The test waits until the bundle has arrived and the failed download has logged its
        // exception.
        FramesUntil(() => bundleBytes != null && console.ToString().Contains("[Exception]"));

        // Progress is first reported as 0. The failed download logs an error and never calls its
        // bundle callback.
        Assert.Equal(0f, progress[0]);
        Assert.Equal(picture, bundleBytes);
        Assert.False(failedCalledBack);
        Assert.Contains("[Error] WWW with url file://" + folder + "/missing has an error:", console.ToString());
    }
}
