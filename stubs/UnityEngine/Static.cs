// Stand-in for Unity: Time, Input, Application and SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<string> keysUp = new HashSet<string>();
        public static bool GetKeyUp(string name) => keysUp.Contains(name);
    }

    public static class Application
    {
        public static bool hasQuit { get; internal set; }
        public static void Quit() => hasQuit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Host part: the builder that LoadScene runs for a scene name.</summary>
        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>Rebuilds the named scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
