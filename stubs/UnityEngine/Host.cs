// Stand-in for the Unity engine: the host's side, which Unity's editor and player would be. The
// example registers and builds the scenes through it and runs the frame loop; tests feed input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EngineStandIn
{
    public static class Host
    {
        /// <summary>Adds a scene to the build order; build creates its objects as the saved scene holds them.</summary>
        public static void AddScene(string name, Action build) => World.scenes.Add((name, build));

        public static void Load(string name) => World.LoadNow(World.scenes.FindIndex(s => s.name == name));

        public static void Load(int index) => World.LoadNow(index);

        public static string SceneName => World.activeScene < 0 ? string.Empty : World.scenes[World.activeScene].name;

        /// <summary>Runs one frame with these touches.</summary>
        public static void Frame(params Touch[] touches)
        {
            Input.touches.AddRange(touches);
            World.Frame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Time.frameDeltaTime) World.Frame();
        }

        /// <summary>The key counts as pressed in the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);

        /// <summary>Moves the mouse; releasing the held button counts as a button-up in the next frame.</summary>
        public static void Mouse(Vector3 position, bool held)
        {
            Input.mouseUp = Input.mouseHeld && !held;
            Input.mouseHeld = held;
            Input.mouse = position;
        }

        /// <summary>Takes an object tree out of the scene: a template for Instantiate.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject g in World.objects.Where(g => World.IsUnder(g.transform, root.transform)).ToList())
            {
                g.inScene = false;
                World.objects.Remove(g);
            }
            return root;
        }

        /// <summary>An asset as the inspector would reference it (sprite, audio clip, material).</summary>
        public static T Asset<T>(string name) where T : UnityEngine.Object
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return asset;
        }

        /// <summary>The device's screen; a locked one keeps its size whatever is asked.</summary>
        public static void SetScreen(int width, int height, bool locked)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.locked = locked;
            Screen.pending = null;
        }

        public static RuntimePlatform Platform { set => Application.platform = value; }

        public static bool QuitRequested => World.quitRequested;

        public static IReadOnlyList<string> Logs => World.logs;

        public static (AudioClip clip, float volume) LastOneShot => World.lastOneShot;

        public static T Find<T>() where T : Component => World.Live().SelectMany(g => g.GetComponents<T>()).FirstOrDefault();

        public static GameObject Find(string name) => World.Live().FirstOrDefault(g => g.name == name);

        /// <summary>A fresh start: no scenes, no save, time at zero, default screen and platform.</summary>
        public static void Reset()
        {
            World.scenes.Clear();
            World.objects.Clear();
            World.behaviours.Clear();
            World.contacts.Clear();
            World.destroyQueue.Clear();
            World.logs.Clear();
            World.activeScene = -1;
            World.pendingScene = null;
            World.quitRequested = false;
            World.lastOneShot = default;
            PlayerPrefs.DeleteAll();
            Input.EndFrame();
            Input.mouseHeld = false;
            Time.time = 0;
            Time.fixedTime = 0;
            SetScreen(1280, 720, false);
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }
}
