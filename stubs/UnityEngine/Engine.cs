// Stand-in for the Unity engine, which can't be had outside Unity: only the members that the garage
// script, the example and the tests call. Engine is the stand-in's own frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name { get; set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) { this.name = name; }

        public void SetActive(bool value) { activeSelf = value; }
    }

    public class MonoBehaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.coroutines.Add(routine);
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        internal int scene;
    }

    /// <summary>Runs one scene's behaviour as the engine does: Start once, then a frame at a time.</summary>
    public static class Engine
    {
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        const float LoadStep = 0.1f;
        static MonoBehaviour behaviour;

        /// <summary>Opens a scene holding this behaviour in place of the last one, and calls its Start.</summary>
        public static void Open(MonoBehaviour script)
        {
            coroutines.Clear();
            loads.Clear();
            SceneManagement.SceneManager.LoadedScene = -1;
            behaviour = script;
            Call("Start");
        }

        /// <summary>Update, then scene loads advance, then coroutines resume past their yield.</summary>
        public static void Frame()
        {
            Call("Update");
            foreach (var load in loads.ToArray())
            {
                if (load.progress < 0.9f)
                {
                    load.progress = Math.Min(0.9f, load.progress + LoadStep);
                    continue;
                }
                load.progress = 1;
                load.isDone = true;
                SceneManagement.SceneManager.LoadedScene = load.scene;
                loads.Remove(load);
            }
            foreach (var routine in coroutines.ToArray())
                if (!routine.MoveNext()) coroutines.Remove(routine);
        }

        static void Call(string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, null);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build index of the scene loaded last since Engine.Open; -1 for none.</summary>
        public static int LoadedScene { get; internal set; } = -1;

        public static void LoadScene(int sceneBuildIndex) { LoadedScene = sceneBuildIndex; }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var load = new AsyncOperation { scene = sceneBuildIndex };
            Engine.loads.Add(load);
            return load;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text
    {
        public string text { get; set; }
    }

    public class Image
    {
        public float fillAmount { get; set; }
    }
}
