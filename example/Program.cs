// Stands in for the Unity player: sets the screen and the save folder, loads the scene, runs frames and passes on touches, clicks and the back key.
using System;
using System.IO;
using System.Linq;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Sets a 1080x1920 screen and builds an orthographic main camera and a GameplayMgr. It
        /// then reads one command per line from standard input.
        /// </summary>
        public static void Main(string[] args)
        {
            Screen.width = 1080;
            Screen.height = 1920;
            // The save folder is the first argument, or "save" resolved against the current
            // directory; DataClassHandler writes its JSON files there.
            Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            var cam = camera.AddComponent<Camera>();
            cam.orthographic = true;
            // A size of 8 makes the visible world 16 units high, which is what
            // GameCamMgr.ScreenHeight reports.
            cam.orthographicSize = 8;
            new GameObject("GameplayMgr").AddComponent<GameplayMgr>();

            string line;
            // The loop ends on end of input, where ReadLine returns null, or on "quit"; both paths
            // reach Engine.Quit.
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                if (words[0] == "quit")
                {
                    break;
                }
                switch (words[0])
                {
                    case "run":
                        // Without a count, run advances 60 frames; at a 1/60 step each, that is
                        // one second of game time.
                        Run(words.Length > 1 ? int.Parse(words[1]) : 60);
                        break;
                    case "tap":
                        EasyTouch.Touch(new Vector2(float.Parse(words[1]), float.Parse(words[2])));
                        break;
                    case "click":
                        // GameObject.Find takes a name or a hierarchy path, and ?. turns a missing
                        // object into a null button. A button that is not interactable is skipped
                        // without a message.
                        var button = GameObject.Find(words[1])?.GetComponent<Button>();
                        if (button == null)
                        {
                            Console.WriteLine("no button at " + words[1]);
                        }
                        else if (button.interactable)
                        {
                            button.onClick.Invoke();
                        }
                        break;
                    case "back":
                        // Exactly one frame runs after the key press, so GameplayMgr.Update sees
                        // the Escape key and sends OnManagedBack.
                        Engine.PressKey(KeyCode.Escape);
                        Run(1);
                        break;
                    default:
                        Console.WriteLine("commands: run N, tap X Y, click PATH, back, quit");
                        // Unknown commands use continue rather than break, so they skip the state
                        // dump below.
                        continue;
                }
                Print();
            }
            Engine.Quit();
        }

        static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Update(1f / 60f);
            }
        }

        /// <summary>
        /// Dumps the panels under UIRoot and each Text inside them with its full path. It also
        /// prints the first slider's value and the counts of EnermyBase and BullectBase objects.
        /// </summary>
        static void Print()
        {
            var root = GameObject.Find("UIRoot").transform;
            var panels = root.GetComponentsInChildren<AbstractPanel>().Select(p => p.transform).ToArray();
            Console.WriteLine("panels: " + string.Join(", ", panels.Select(p => p.name)));
            foreach (var text in panels.SelectMany(p => p.GetComponentsInChildren<Text>()))
            {
                // Newlines are escaped so each text stays on a single output line.
                Console.WriteLine("  " + PathOf(text.transform) + " = " + text.text.Replace("\n", "\\n"));
            }
            // Only the first slider under UIRoot is reported. "0.###" keeps up to three decimals,
            // so 0.5 prints as "0.5".
            var slider = root.GetComponentsInChildren<Slider>().FirstOrDefault();
            Console.WriteLine("wave slider: " + (slider == null ? "-" : slider.value.ToString("0.###")));
            Console.WriteLine("balls: " + Object.FindObjectsOfType<EnermyBase>().Length + ", bullets: " + Object.FindObjectsOfType<BullectBase>().Length);
        }

        static string PathOf(Transform t)
        {
            // Builds the path recursively from the scene root, for example
            // "UIRoot/GamingPanel/Title".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }
    }
}
