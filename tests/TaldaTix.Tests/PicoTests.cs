/*
 * Boots the app as the headset and checks its start screen and gaze selection. The VR and Movie
 * items are each downloaded and entered by dwelling on them, and a broken dwell fires nothing. The
 * constructor forces the engine's reachability to a local network before each test, and Dispose
 * clears it again.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Xunit;

namespace TaldaTix.Tests
{
    // The headset is online (the test's network namespace has no interface but loopback).
    [Collection("game")]
    public class PicoTests : IDisposable
    {
        const string Grid = "Canvas/SelectCanvas/SelectMask/Grid/";

        public PicoTests()
        {
            Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public void Dispose()
        {
            Engine.Reachability = null;
        }

        [Fact]
        public void StartOnPicoOffersVrAndMovie()
        {
            Game.StartPico();
            Assert.IsType<MainScene_PICO>(MySceneManager.Instance().currentScene);
            Assert.Same(ENV_PICOSDK.Instance(), ENVManager.Instance().CurrentManager);
            Assert.True(Game.Shown("Environment_MainPICO/EventSystem"));
        }

        [Fact]
        public void SelectVrByGazeThenEnterVr()
        {
            Game.StartPico();
            Game.GazeDownloadAndEnter("VR");
            // VR is reached once the VR scene is loaded and the Loading scene is gone.
            Assert.True(Game.RunUntil(() => Game.InVR() && !SceneManager.GetSceneByName("Loading").isLoaded, 20));
        }

        [Fact]
        public void SelectMovieByGazeThenPlayIt()
        {
            Game.StartPico();
            Game.GazeDownloadAndEnter("Movie_1");
            Assert.True(Game.RunUntil(() => MySceneManager.Instance().currentScene is MovieScene
                && UnityEngine.Object.FindObjectOfType<VideoPlayer>() != null
                && UnityEngine.Object.FindObjectOfType<VideoPlayer>().isPlaying, 20));
            // The movie plays from a file that exists on disk, and the mode note records the
            // chosen item's suffix.
            Assert.True(File.Exists(UnityEngine.Object.FindObjectOfType<VideoPlayer>().url));
            Assert.Equal("_1", GlobalControl.AppModeNote);
        }

        // The circle fires only after a full dwell on one item: leaving resets it, and so does moving to another.
        [Fact]
        public void GazeMustDwellOnOneItem()
        {
            Game.StartPico();
            Game.Do("enter " + Grid + "VR/DownLoad");
            // 1.5 seconds and then leaving is short of the two-second dwell.
            Game.Do("wait 1.5");
            Game.Do("exit " + Grid + "VR/DownLoad");
            Game.Do("wait 1");
            Game.Do("enter " + Grid + "VR/DownLoad");
            Game.Do("wait 1.5");
            Game.Do("enter " + Grid + "Movie_1/DownLoad");
            Game.Do("wait 1.5");
            // After 1.5 seconds on Movie_1 nothing has started loading. Another 0.6 seconds
            // completes that dwell, so Movie alone is selected and VR's DownLoad stays shown.
            Assert.Null(LoadSourceManager.Instance().CurrentLoadSource);
            Game.Do("wait 0.6");
            Assert.Equal("Movie", GlobalControl.AppMode);
            Assert.True(Game.Shown(Grid + "VR/DownLoad"));
        }
    }
}
