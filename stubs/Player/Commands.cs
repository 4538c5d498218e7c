// Stand-in for Unity's player: the scene table and the typed commands, shared by the program and the tests.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Commands
    {
        // Registers each scene of Scenes (a static method named after the scene builds its root objects) and opens
        // the first scene.
        public static void Boot(bool pico)
        {
            foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static))
                Engine.SceneBuilders[m.Name] = (Action)Delegate.CreateDelegate(typeof(Action), m);
            Engine.NotInScenes = name => name == "AssetBundleManager" || name.EndsWith("Prefab");
            SceneManager.LoadScene(pico ? "MainScene_PICO" : "MainScene");
            Engine.Frame();
        }

        // click PATH | enter PATH | exit PATH | type PATH TEXT | choose PATH INDEX | wait SECONDS |
        // send OBJECT METHOD ARG | show [PATH] | quit. Returns what to print, null on quit.
        public static string Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string arg = words.Length > 1 ? words[1] : null;
            string rest = words.Length > 2 ? words[2] : "";
            switch (words[0])
            {
                case "quit": return null;
                case "wait":
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    return "";
                case "show":
                    return Engine.Dump(arg == null ? null : Engine.Find(arg));
            }
            GameObject go = arg == null ? null : Engine.Find(arg);
            if (go == null) return "no object " + arg + "\n";
            switch (words[0])
            {
                case "click": PointerInput.Click(go); break;
                case "enter": PointerInput.Enter(go); break;
                case "exit": PointerInput.Exit(go); break;
                case "type": go.GetComponent<InputField>().text = rest; break;
                case "choose": go.GetComponent<Dropdown>().value = int.Parse(rest); break;
                case "send":
                    string[] call = rest.Split(new[] { ' ' }, 2);
                    go.SendMessage(call[0], call.Length > 1 ? call[1] : null);
                    break;
                default: return "unknown command " + words[0] + "\n";
            }
            Engine.Frame();
            return "";
        }
    }
}
