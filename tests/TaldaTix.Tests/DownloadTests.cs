/*
 * Runs the app's download and bundle-loading paths against a local content server on port 80 that
 * the tests can edit or stop. ContentServerFixture copies the bundle content to a fresh temporary
 * folder and starts the server process on it. It is shared by every class in the "bundles"
 * collection. DownloadTests calls Start in its constructor, which relaunches the server when a
 * previous test stopped it. The tests log in, download a scene, then enter it, often after
 * Restart, and check the loaded data, the cache and the refresh prompt.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace TaldaTix.Tests
{
    // The backend stand-in on 127.0.0.1:80 serving a copy of its bundle content, which a test may change or stop.
    public sealed class ContentServerFixture : IDisposable
    {
        /// <summary>
        /// The random suffix keeps runs apart, and the store folder sits beside it with "-store"
        /// appended.
        /// </summary>
        public readonly string Content = Path.Combine(Path.GetTempPath(), "taldatix-content-" + Guid.NewGuid().ToString("N"));
        Process server;

        public ContentServerFixture()
        {
            string from = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "content");
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Cutting the source prefix keeps the relative path with its leading separator.
                // For example, a file under content/car01/x lands at Content + "/car01/x".
                string to = Content + file.Substring(from.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            Start();
        }

        // Starts the server unless it runs, again while the port is still held by a server that is going away.
        public void Start()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe");
            var watch = Stopwatch.StartNew();
            // The loop ends only when the process is alive and port 80 accepts a connection. It
            // polls every 100 ms and fails the test after 20 seconds.
            while (server == null || server.HasExited || !Listening())
            {
                Assert.True(watch.ElapsedMilliseconds < 20000, "the server did not start");
                // A process that has exited is replaced. A live one is just given more time to
                // take the port.
                if (server == null || server.HasExited)
                {
                    server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --content \"" + Content + "\" --store \"" + Content + "-store\"")
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                    });
                    // Reading the redirected output asynchronously keeps the server's output pipe
                    // drained.
                    server.BeginOutputReadLine();
                }
                Thread.Sleep(100);
            }
        }

        static bool Listening()
        {
            // A TCP connection that succeeds means something is listening, and the client is
            // closed at once.
            try { using (new TcpClient("127.0.0.1", 80)) return true; }
            catch (SocketException) { return false; }
        }

        public void Stop()
        {
            server.Kill();
            // Waiting for exit means the process is gone once Stop returns.
            server.WaitForExit();
        }

        public void Dispose()
        {
            // The server may already have been stopped by a test.
            if (!server.HasExited) Stop();
        }
    }

    /// <summary>
    /// The collection definition makes xUnit create a single ContentServerFixture for all classes
    /// marked "bundles".
    /// </summary>
    [CollectionDefinition("bundles")]
    public class BundleCollection : ICollectionFixture<ContentServerFixture> { }

    [Collection("bundles")]
    public class DownloadTests : IDisposable
    {
        const string Canvas = "Environment_Main/Canvas2D/";
        const string Grid = Canvas + "SelectCanvas/SelectMask/Grid/";
        const string Alert = Canvas + "WindowAlert";
        readonly ContentServerFixture server;

        public DownloadTests(ContentServerFixture server)
        {
            this.server = server;
            // Start does nothing when the server is already running.
            server.Start();
            Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public void Dispose()
        {
            Engine.Reachability = null;
        }

        // Starts the app again on the same persistent folder: the login is kept, and so are the downloads.
        static void Restart()
        {
            string persistent = Engine.PersistentDataPath;
            Game.Boot();
            // The saved persistent path is set again after Boot, so the restarted app reads the
            // same folder.
            Engine.PersistentDataPath = persistent;
            // The app counts as ready once it is online and the VR item offers entry.
            Assert.True(Game.RunUntil(() => GlobalControl.isOnLine && Game.Shown(Grid + "VR/Yes")));
        }

        // Enters a downloaded item; false when a prompt shows on the way.
        static bool Enter(string item, Func<bool> entered)
        {
            bool prompted = false;
            Game.Do("click " + Grid + item + "/Yes");
            // The |= keeps prompted true once the alert has shown. The wait then ends either on a
            // prompt or on entry, and the result tells the two apart.
            Assert.True(Game.RunUntil(() => (prompted |= Game.Shown(Alert)) || entered(), 20));
            return !prompted;
        }

        static LoadSource_VR VRSource
        {
            // The value is null when the current load source is not the VR one.
            get { return LoadSourceManager.Instance().CurrentLoadSource as LoadSource_VR; }
        }

        [Fact]
        public void FirstVREntryDownloadsWithProgressThenEnters()
        {
            Game.LogIn();
            Game.Download("VR");
            // A finished download is recorded as a "VR\t1" line in SceneSelect.txt.
            Assert.Contains("VR\t1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "SceneSelect.txt")).Split('\n'));

            const string percent = "Loading/ENV_2D/Canvas2D/LoadingCanvas/TextPercent";
            Game.Do("click " + Grid + "VR/Yes");
            // The percentage must move past 0 before entry.
            Assert.True(Game.RunUntil(() => Game.Shown(percent) && Game.Text(percent).Trim('%') != "0"));
            Assert.True(Game.RunUntil(Game.InVR, 20));
            Assert.Equal(GlobalControl.CAR_ID, TableManager.Instance().CarTypeDic[GlobalControl.CAR_ID].CarId);
            // The white colour is expected to load four textures.
            Assert.Equal(4, VRSource.CarColorTex["white"].Count);
            Assert.True(VRSource.InteriorTex.ContainsKey(GlobalControl.CAR_ID + "_main"));
            Assert.Contains("<hotPointTitle>", VRSource.HotPointStr);
        }

        [Fact]
        public void SecondVREntryUsesTheCacheWithoutPrompt()
        {
            Game.LogIn();
            Game.Download("VR");
            Restart();
            Assert.True(Enter("VR", Game.InVR));
            LoadSourceTool_ByAB tool = VRSource.loadSourceTool_ByAB;
            // On a cached entry the manifest in use is the local manifest object itself.
            Assert.Same(tool.bundleManifest_Local, tool.bundleManifest);
        }

        [Fact]
        public void ChangedBundleAsksToRefreshAndNoKeepsTheOldOne()
        {
            Game.LogIn();
            Game.Download("VR");
            // The stored manifest is kept so the test can prove that declining leaves it
            // unchanged.
            byte[] manifest = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "VR", "Android"));
            string added = Path.Combine(server.Content, "car01/vr/color/color.unity3d/car01_blue_01.png");
            // An empty file added to the colour bundle's content is enough to make the server's
            // bundle differ from the download.
            File.WriteAllBytes(added, new byte[0]);
            try
            {
                Restart();
                Assert.False(Enter("VR", Game.InVR));
                Assert.Equal(GlobalControl.DocumentDic["NeedRefresh"].Head, Game.Text(Alert + "/head"));
                Game.Do("click " + Alert + "/btnNo");
                Assert.True(Game.RunUntil(Game.InVR, 20));
                Assert.False(VRSource.CarColorTex.ContainsKey("blue"));
                Assert.True(VRSource.CarColorTex.ContainsKey("white"));
                Assert.Equal(manifest, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "VR", "Android")));
            }
            finally
            {
                // The finally block removes the file so the shared content stays as copied for the
                // other tests.
                File.Delete(added);
            }
        }

        [Fact]
        public void ChangedLaterBundleOfASetAsksToRefresh()
        {
            string extra = Path.Combine(server.Content, "car01/vr/color/extra.unity3d");
            Directory.CreateDirectory(extra);
            File.WriteAllBytes(Path.Combine(extra, "car01_blue_01.png"), new byte[0]);
            try
            {
                Game.LogIn();
                // A set of bundle names is joined by "*". The value is set again after Restart.
                GlobalControl.CarColorBundleName_VR = "color.unity3d*extra.unity3d";
                Game.Download("VR");
                // Only the second bundle of the set changes after the download.
                File.WriteAllBytes(Path.Combine(extra, "car01_blue_02.png"), new byte[0]);
                Restart();
                GlobalControl.CarColorBundleName_VR = "color.unity3d*extra.unity3d";
                Assert.False(Enter("VR", Game.InVR));
                Assert.Equal(GlobalControl.DocumentDic["NeedRefresh"].Head, Game.Text(Alert + "/head"));
            }
            finally
            {
                Directory.Delete(extra, true);
            }
        }

        [Fact]
        public void MoviePlaysTheDriveMovieAndBackReturnsToMain()
        {
            Game.LogIn();
            Game.Download("Movie_1");
            Assert.True(Enter("Movie_1", () => VideoPlayerControl.instance != null && VideoPlayerControl.instance.videoPlayer.isPlaying));
            // The movie path is built from the persistent folder, the movie bundle path and the
            // movie name with ".mp4" added.
            string movie = Path.Combine(Application.persistentDataPath, GlobalControl.DriveMovieBundlePath + GlobalControl.DriveMovieName + ".mp4");
            Assert.Equal(movie, VideoPlayerControl.instance.videoPlayer.url);
            Assert.True(File.Exists(movie));

            Game.Do("enter MainCanvas/BtnBack");
            // Back reloads MainScene and offers the movie again.
            Assert.True(Game.RunUntil(() => MySceneManager.Instance().currentScene is MainScene && Game.Shown(Grid + "Movie_1/Yes")));
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void WithoutNetworkTheLocalFilesAreUsed()
        {
            Game.LogIn();
            Game.Download("VR");
            // Stopping the server and reporting no network leaves only the local files.
            server.Stop();
            Engine.Reachability = NetworkReachability.NotReachable;
            Assert.True(Enter("VR", Game.InVR));
            // NetSelect reads 0 on this offline path, and no network manifest is loaded.
            Assert.Equal(0, GlobalControl.NetSelect);
            Assert.Null(VRSource.loadSourceTool_ByAB.bundleManifest_Net);
            Assert.Equal(4, VRSource.CarColorTex["white"].Count);
        }
    }
}
