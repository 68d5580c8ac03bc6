/*
 * Starts the game from scratch and inspects it. Start resets every static field, points
 * persistentDataPath at a new or given save folder, seeds Random, builds the camera and
 * GameplayMgr, and runs one frame. Run steps the engine in 1/60 s frames, and the other helpers
 * look objects up by path or type. Because game state is static, the assembly attribute turns off
 * parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Starts the game as the example (the player) does, each time as in a fresh process.
    public static class Scene
    {
        public static string Start(string saveFolder = null, int seed = 7)
        {
            ResetStatics();
            // Without a folder, each start gets a fresh temporary one; passing the returned folder
            // back reloads what the last session saved.
            Application.persistentDataPath = saveFolder ?? Directory.CreateTempSubdirectory("game").FullName;
            Random.InitState(seed);
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            // An orthographic size of 8 shows 16 units of height; on the 1080 by 1920 screen that
            // is 9 units of width.
            camera.AddComponent<Camera>().orthographicSize = 8;
            new GameObject("GameplayMgr").AddComponent<GameplayMgr>();
            Run(1);
            return Application.persistentDataPath;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Update(1f / 60f);
            }
        }

        public static void Click(string path)
        {
            // Invokes the click event directly, so a button that is not interactable still fires.
            GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
        }

        public static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        public static string[] Panels()
        {
            return GameObject.Find("UIRoot").GetComponentsInChildren<AbstractPanel>().Select(p => p.name).ToArray();
        }

        public static T[] Active<T>()
        {
            return Object.FindObjectsOfType<T>();
        }

        // Static state lives as long as the process: give every static field its initial value again.
        static void ResetStatics()
        {
            // Compiler-generated types (names with '<') and open generic definitions are skipped.
            // Closed generic base types are added because each closed type has its own statics,
            // and DataClassHandler<GameData> is added by hand because the base scan finds it only
            // if a listed type derives from it.
            var types = new[] { typeof(Object), typeof(Timer), typeof(GameplayMgr) }.SelectMany(t => t.Assembly.GetTypes())
                .Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<')).ToList();
            types.AddRange(types.SelectMany(t => Bases(t)).Where(t => t.IsConstructedGenericType).Distinct().ToList());
            types.Add(typeof(DataClassHandler<GameData>));
            foreach (var type in types)
            {
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Constants and readonly fields are skipped. Every other field first gets its
                    // default value, so a field that the type initializer does not set ends at
                    // zero or null.
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
                if (type.TypeInitializer != null)
                {
                    // Reflection will not run a type initializer twice; a call from IL does.
                    var rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
                    var il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    rerun.Invoke(null, null);
                }
            }
        }

        static System.Collections.Generic.IEnumerable<Type> Bases(Type t)
        {
            for (var b = t.BaseType; b != null; b = b.BaseType)
            {
                yield return b;
            }
        }
    }
}
