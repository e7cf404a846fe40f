// A plain stand-in for the Unity engine: application settings, logging, random numbers, coroutine waits and scenes, with no clock.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The running application.
    /// </summary>
    public static class Application
    {
        private static string dataPath;

        public static int targetFrameRate = -1;

        /// <summary>A folder for the program under the user's local application data, made when first asked for.</summary>
        public static string persistentDataPath => dataPath ??= Directory.CreateDirectory(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            AppDomain.CurrentDomain.FriendlyName)).FullName;
    }

    /// <summary>
    /// The rendering quality settings.
    /// </summary>
    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    /// <summary>
    /// The engine's log.
    /// </summary>
    public static class Debug
    {
        /// <summary>Writes the message to standard error.</summary>
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// The engine's random numbers.
    /// </summary>
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (float)(generator.Next() / (double)(int.MaxValue - 1));

        /// <summary>An int from min, included, to max, left out.</summary>
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    /// <summary>
    /// A coroutine's wait; the stand-in keeps no clock, so whoever steps the coroutine goes on at once.
    /// </summary>
    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }

    /// <summary>
    /// Work that a coroutine waits for.
    /// </summary>
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>
    /// Scenes by name; a scene holds nothing here.
    /// </summary>
    public static class SceneManager
    {
        private static Scene active = new Scene { name = "" };

        public static Scene GetActiveScene() => active;

        /// <summary>A finished operation; in Single mode the named scene becomes the active one.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                active = new Scene { name = sceneName };
            }
            return new AsyncOperation { isDone = true };
        }
    }
}
