using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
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

        public static void Boot(bool pico = false)
        {
            Engine.Reset();
            foreach (Type type in App.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.IsInterface))
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
                if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
            }
            Engine.DataPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../003_TaldaTix"));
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
    }
}
