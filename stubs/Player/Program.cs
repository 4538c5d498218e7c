// Stand-in for Unity's player: the program's start. It sets the data folder, opens MainScene (MainScene_PICO with
// --pico), runs frames in real time and reads typed commands on standard input (see Commands).
//
//   mono Player.exe [--pico] [--data DIR]      DIR holds Resources/ (default: TaldaTix under the current folder)
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool pico = false;
            string data = "TaldaTix";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--pico") pico = true;
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else { Console.Error.WriteLine("usage: Player.exe [--pico] [--data DIR]"); return 2; }
            }
            Engine.DataPath = System.IO.Path.GetFullPath(data);
            Commands.Boot(pico);

            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            while (true)
            {
                string line;
                if (lines.TryTake(out line, (int)(Engine.FrameStep * 1000)))
                {
                    string output = Commands.Execute(line);
                    if (output == null) return 0;
                    Console.Write(output);
                }
                else if (lines.IsCompleted) return 0;
                else Engine.Frame();
            }
        }
    }
}
