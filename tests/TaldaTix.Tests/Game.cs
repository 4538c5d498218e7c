using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using TaldaTix.ConfigIT.client.VRShowRoom;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TaldaTix.Tests
{
    // The backend stand-in on 127.0.0.1:80 (app.example maps there), started once for all game tests.
    public sealed class ServerFixture : IDisposable
    {
        public readonly string Store = Path.Combine(Path.GetTempPath(), "taldatix-store-" + Guid.NewGuid().ToString("N"));
        readonly Process server;

        public ServerFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe");
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --voice open:OtherStyles --store \"" + Store + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            server.BeginOutputReadLine();
            var watch = Stopwatch.StartNew();
            while (true)
            {
                try { using (new TcpClient("127.0.0.1", 80)) break; }
                catch (SocketException) when (watch.ElapsedMilliseconds < 20000) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            if (!server.HasExited) server.Kill();
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<ServerFixture> { }

    // Boots the app as the player does, on a fresh engine, fresh app statics and an empty persistent folder.
    public static class Game
    {
        static readonly Assembly App = typeof(GlobalControl).Assembly;
        const string Canvas = "Environment_Main/Canvas2D/";
        const string Login = Canvas + "LoginCanvas/";
        const string Grid = Canvas + "SelectCanvas/SelectMask/Grid/";
        const string Alert = Canvas + "WindowAlert";
        const string PicoGrid = "Canvas/SelectCanvas/SelectMask/Grid/";

        public static void Boot(bool pico = false)
        {
            Engine.Reset();
            foreach (Type type in App.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.IsInterface))
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
                if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
            }
            Engine.DataPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../TaldaTix"));
            Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "taldatix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Engine.PersistentDataPath);
            Player.Commands.Boot(pico);
        }

        // Runs a player command (click, enter, type, choose, wait, send, show) and returns what it prints.
        public static string Do(string command)
        {
            return Player.Commands.Execute(command);
        }

        // Runs frames until the condition holds; false after the given seconds of game time.
        public static bool RunUntil(Func<bool> done, float seconds = 10)
        {
            for (float t = 0; t < seconds; t += Engine.FrameStep)
            {
                if (done()) return true;
                Engine.Frame();
                Thread.Sleep(1);
            }
            return done();
        }

        public static GameObject Find(string path)
        {
            return Engine.Find(path);
        }

        // A dropdown's options once they have loaded from the server.
        public static void Loaded(string dropdown, params string[] options)
        {
            UnityEngine.UI.Dropdown d = Find(dropdown).GetComponent<UnityEngine.UI.Dropdown>();
            Assert.True(RunUntil(() => d.options.Count == options.Length));
            Assert.Equal(options, d.options.Select(o => o.text));
        }

        public static void Choose(string dropdown, int option)
        {
            Do("choose " + dropdown + " " + option);
        }

        // The text of a Documents entry.
        public static string Doc(string key)
        {
            return GlobalControl.DocumentDic[key].Content;
        }

        public static bool Shown(string path)
        {
            GameObject go = Find(path);
            return go != null && go.activeInHierarchy;
        }

        public static string Text(string path)
        {
            return Find(path).GetComponent<UnityEngine.UI.Text>().text;
        }

        // The gaze enters the shown object and dwells past the circle's two seconds.
        public static void Gaze(string path)
        {
            Assert.True(Shown(path), path);
            Do("enter " + path);
            Do("wait 2.1");
        }

        // The replies of the server to the requests of one backstage part, from now on.
        public static List<BackstageEvent> Replies(InteractionType type)
        {
            var replies = new List<BackstageEvent>();
            EventManager.Instance().AddListener<BackstageEvent>(type.ToString(), e => replies.Add((BackstageEvent)e));
            return replies;
        }

        public static CarBase_VR Car
        {
            get { return MyCarManager_VR.Instance().CurrentCar; }
        }

        public static bool InVR()
        {
            return MySceneManager.Instance().currentScene is VRScene && SceneManager.GetSceneByName("VR").isLoaded;
        }

        // Asks for the code; the server's reply carries it (the SMS of this stand-in) and the app keeps it.
        public static void GetCode(string phone)
        {
            Do("type " + Login + "phoneInputField " + phone);
            Do("click " + Login + "getCodeButton");
            Assert.True(RunUntil(() => !string.IsNullOrEmpty(GlobalControl.code)));
        }

        public static void EnterCode(string code)
        {
            Do("type " + Login + "codeInputField " + code);
            Do("click " + Login + "loginButton");
        }

        // Boots the phone, logs in with the code the server sends and waits for the select canvas.
        public static void LogIn()
        {
            Boot();
            Assert.True(RunUntil(() => Shown(Login)));
            GetCode("13800000000");
            EnterCode(GlobalControl.code);
            Assert.True(RunUntil(() => GlobalControl.isOnLine && Shown(Grid + "VR/DownLoad")));
        }

        // Downloads an item of the phone's select canvas: its download prompt is answered Yes, its bar shows
        // progress, and the item turns to Yes.
        public static void Download(string item)
        {
            Do("click " + Grid + item + "/DownLoad");
            Assert.True(RunUntil(() => Shown(Alert)));
            Assert.Equal(GlobalControl.DocumentDic["NeedRefresh"].Head, Text(Alert + "/head"));
            Do("click " + Alert + "/btnYes");
            UnityEngine.UI.Image bar = Find(Grid + item + "/SliderProcess/Fill/Slider").GetComponent<UnityEngine.UI.Image>();
            float progress = 0;
            Assert.True(RunUntil(() => (progress = Math.Max(progress, bar.fillAmount)) > 0 && Shown(Grid + item + "/Yes"), 20));
        }

        // Boots the headset, which offers VR and Movie.
        public static void StartPico()
        {
            Boot(pico: true);
            Assert.True(RunUntil(() => Shown(PicoGrid + "VR/DownLoad") && Shown(PicoGrid + "Movie_1/DownLoad")));
        }

        // Gazes at the headset item's DownLoad (its progress shows), agrees to the download in the alert, then
        // gazes at its Yes.
        public static void GazeDownloadAndEnter(string item)
        {
            Gaze(PicoGrid + item + "/DownLoad");
            Assert.True(Shown(PicoGrid + item + "/SliderProcess"));
            Assert.False(Shown(PicoGrid + item + "/DownLoad"));
            Assert.True(RunUntil(() => Shown("Canvas/WindowAlert")));
            Gaze("Canvas/WindowAlert/btnYes");
            Assert.True(RunUntil(() => Shown(PicoGrid + item + "/Yes"), 20));
            Gaze(PicoGrid + item + "/Yes");
        }

        // Logs in on the phone, downloads AR and enters it: the AR scene with CarSelect waits for the host's ids.
        public static void EnterAR()
        {
            LogIn();
            Download("AR");
            Do("click " + Grid + "AR/Yes");
            Assert.True(RunUntil(() => Find("CarSelect") != null, 20));
        }

        // The host app sends the ids, and the car is loaded and set up.
        public static void SendCarIds()
        {
            Do("send CarSelect SetID {\"carid\":\"car01\",\"appid\":\"taldatix\",\"username\":\"u\",\"userphone\":\"13800000000\"}");
            Assert.True(RunUntil(() => MainMenu.canClick, 20));
            Do("wait 1");
        }

        // Downloads VR and enters it, on the phone after logging in or on the headset: the car is on show, in its
        // first colour, with the main menu.
        public static void EnterVR(bool pico = false)
        {
            if (pico)
            {
                StartPico();
                GazeDownloadAndEnter("VR");
            }
            else
            {
                LogIn();
                Download("VR");
                Do("click " + Grid + "VR/Yes");
            }
            Assert.True(RunUntil(() => Car != null && Shown("Environment_Exhi/CardboardMain")
                && Shown("Environment_Exhi/EventSystem") && Shown("MainCanvas/MainMenuCanvas/btnAgency"), 20));
        }
    }
}
