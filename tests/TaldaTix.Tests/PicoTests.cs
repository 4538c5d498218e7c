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

        static bool Shown(string path)
        {
            GameObject go = Game.Find(path);
            return go != null && go.activeInHierarchy;
        }

        static void StartPico()
        {
            Game.Boot(pico: true);
            Assert.True(Game.RunUntil(() => Shown(Grid + "VR/DownLoad") && Shown(Grid + "Movie_1/DownLoad")));
        }

        // The gaze enters the object and dwells past the circle's two seconds.
        static void Gaze(string path)
        {
            Game.Do("enter " + path);
            Game.Do("wait 2.1");
        }

        // Gazes at the item's DownLoad (its progress shows), agrees to the download in the alert, then gazes at its Yes.
        static void DownloadAndEnter(string item)
        {
            Gaze(Grid + item + "/DownLoad");
            Assert.True(Shown(Grid + item + "/SliderProcess"));
            Assert.False(Shown(Grid + item + "/DownLoad"));
            Assert.True(Game.RunUntil(() => Shown("Canvas/WindowAlert")));
            Gaze("Canvas/WindowAlert/btnYes");
            Assert.True(Game.RunUntil(() => Shown(Grid + item + "/Yes"), 20));
            Gaze(Grid + item + "/Yes");
        }

        [Fact]
        public void StartOnPicoOffersVrAndMovie()
        {
            StartPico();
            Assert.IsType<MainScene_PICO>(MySceneManager.Instance().currentScene);
            Assert.Same(ENV_PICOSDK.Instance(), ENVManager.Instance().CurrentManager);
            Assert.True(Shown("Environment_MainPICO/EventSystem"));
        }

        [Fact]
        public void SelectVrByGazeThenEnterVr()
        {
            StartPico();
            DownloadAndEnter("VR");
            Assert.True(Game.RunUntil(() => MySceneManager.Instance().currentScene is VRScene
                && SceneManager.GetSceneByName("VR").isLoaded && !SceneManager.GetSceneByName("Loading").isLoaded, 20));
        }

        [Fact]
        public void SelectMovieByGazeThenPlayIt()
        {
            StartPico();
            DownloadAndEnter("Movie_1");
            Assert.True(Game.RunUntil(() => MySceneManager.Instance().currentScene is MovieScene
                && UnityEngine.Object.FindObjectOfType<VideoPlayer>() != null
                && UnityEngine.Object.FindObjectOfType<VideoPlayer>().isPlaying, 20));
            Assert.True(File.Exists(UnityEngine.Object.FindObjectOfType<VideoPlayer>().url));
            Assert.Equal("_1", GlobalControl.AppModeNote);
        }

        // The circle fires only after a full dwell on one item: leaving resets it, and so does moving to another.
        [Fact]
        public void GazeMustDwellOnOneItem()
        {
            StartPico();
            Game.Do("enter " + Grid + "VR/DownLoad");
            Game.Do("wait 1.5");
            Game.Do("exit " + Grid + "VR/DownLoad");
            Game.Do("wait 1");
            Game.Do("enter " + Grid + "VR/DownLoad");
            Game.Do("wait 1.5");
            Game.Do("enter " + Grid + "Movie_1/DownLoad");
            Game.Do("wait 1.5");
            Assert.Null(LoadSourceManager.Instance().CurrentLoadSource);
            Game.Do("wait 0.6");
            Assert.Equal("Movie", GlobalControl.AppMode);
            Assert.True(Shown(Grid + "VR/DownLoad"));
        }
    }
}
