using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BraleVia
{
    public static class General
    {
        /// <summary>
        /// Formats a float value representing time to a string with minutes, seconds and milliseconds.
        /// </summary>
        /// <param name="elapsedTime">Float to be formated.</param>
        /// <returns>string</returns>
        public static string FormatTime(float elapsedTime)
        {
            // Hours are dropped: 3725.25 gives minutes 2, seconds 5 and milliseconds 250, shown as
            // "02:05:250".
            int ptMinutes = Mathf.FloorToInt((elapsedTime % 3600) / 60);
            int ptSeconds = Mathf.FloorToInt(elapsedTime % 60);
            float ptMilliseconds = (elapsedTime * 1000) % 1000;

            // Just to assure we don't leak 999ms.
            if (ptMilliseconds >= 999.5f)
            {
                // ToString("000") rounds, so 999.5 or more would print "1000".
                ptMilliseconds = 999f;
            }

            // Formated by ToString("00") for minutes and seconds and ToString("000") for milliseconds.
            return ptMinutes.ToString("00") + ":" + ptSeconds.ToString("00") + ":" + ptMilliseconds.ToString("000");
        }

        /// <summary>
        /// Calculates the fitted orthogonal size and position to cover the given colliders in a orthographic camera.
        /// </summary>
        /// <param name="colliders">List of colliders to be freamed.</param>
        /// <param name="expandOffset">Offset to add to the bounds.</param>
        /// <returns>Tuple</returns>
        public static (Vector3 position, float size, Bounds bounds) CalculateOrthoCameraSize(List<Collider> colliders, Vector3 cameraForward, float cameraHeight, float cameraWidth, float expandOffset = 1.0f)
        {
            // An empty list throws here; the first collider seeds the bounds.
            Bounds bounds = colliders[0].bounds;

            // Get the global bound of all the colliders
            for (int i = 1; i < colliders.Count; i++)
            {
                bounds.Encapsulate(colliders[i].bounds);
            }

            // Expand outer bounds by certain amount
            bounds.Expand(expandOffset);

            // Expand above grows each axis of size by expandOffset. The half size takes the larger
            // of the height and the width turned into a height by aspect. Bounds 20x10 on a camera
            // 1080 high and 1920 wide give max(11.25, 10) * 0.5 = 5.625.
            float screenHeight = bounds.size.y;

            // Set orthographic size
            float desiredHalfSize = Mathf.Max(
                bounds.size.x * cameraHeight / cameraWidth,
                screenHeight) * 0.5f;

            // The camera is set 10 units back along cameraForward from the bounds centre; only the
            // orthographic size decides what is framed.
            return (bounds.center - cameraForward * 10.0f, desiredHalfSize, bounds);
        }


        /// <summary>
        /// Force FPS rate.
        /// </summary>
        /// <param name="value">In FPS</param>
        /// <returns>True if changed.</returns>
        public static bool ForceFPS(int value)
        {
            // Zero or negative values leave all settings unchanged.
            if (value > 0)
            {
                Application.targetFrameRate = value;
                // targetFrameRate is ignored while vSync is on, so vSync is switched off.
                QualitySettings.vSyncCount = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Delayed Actions utilizing coroutines
        /// </summary>
        public static IEnumerator CoroutineExecute(float wait, Action action)
        {
            // With a wait of 0 or less, the action runs in the same frame the coroutine starts.
            if (wait > 0)
            {
                yield return new WaitForSeconds(wait);
            }
            action();
            // Yielding the delegate only waits one more frame before the coroutine ends.
            yield return action;
        }

        /// <summary>
        /// Execute some actions with duration.
        /// </summary>
        /// <param name="wait">Delay before starts</param>
        /// <param name="actionBefore">Action executed at the start</param>
        /// <param name="duration">Duration</param>
        /// <param name="actionAfter">Action executed at the end</param>
        public static IEnumerator CoroutineExecute(float wait, Action actionBefore, float duration, Action actionAfter)
        {
            if (wait > 0)
            {
                yield return new WaitForSeconds(wait);
            }
            actionBefore();

            // A duration of 0 or less runs actionAfter in the same frame as actionBefore.
            if (duration > 0)
            {
                yield return new WaitForSeconds(duration);
            }

            actionAfter();
            yield return actionAfter;
        }

        /// <summary>
        /// Execute some actions with duration.
        /// </summary>
        /// <param name="wait">Delay before starts</param>
        /// <param name="actionBefore">Action executed at the start</param>
        /// <param name="actionDuring">Action executed during</param>
        /// <param name="duration">Duration</param>
        /// <param name="actionAfter">Action executed at the end</param>
        public static IEnumerator CoroutineExecute(float wait, Action actionBefore, Action actionDuring, float duration, Action actionAfter)
        {
            if (wait > 0)
            {
                yield return new WaitForSeconds(wait);
            }

            actionBefore();
            actionDuring();
            // actionDuring runs once, not every frame. This yield adds a one-frame gap before the
            // duration starts.
            yield return actionDuring;

            if (duration > 0)
            {
                yield return new WaitForSeconds(duration);
            }

            actionAfter();
            yield return actionAfter;
        }

        /// <summary>
        /// Load a scene with delay utilizing coroutines
        /// </summary>
        public static IEnumerator LoadSceneAsynchronously(string nextScene, float wait = 0, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (wait > 0)
            {
                yield return new WaitForSeconds(wait);
            }
            // isDone stays false until the scene has activated, and it is polled once per frame.
            AsyncOperation async = SceneManager.LoadSceneAsync(nextScene, mode);
            async.allowSceneActivation = true;
            while (!async.isDone)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Returns a boolean based on probability since UnityEngine.Random doesn't support it.
        /// </summary>
        /// <param name="probability">Probability from 0 to 1.</param>
        /// <returns>Boolean</returns>
        public static bool RandomBoolean(double probability = 0.5)
        {
            // NextDouble lies in [0,1), so 0 or less is always false and 1 or more is always true.
            // Each call seeds a new generator from a fresh Guid hash.
            return new System.Random(System.Guid.NewGuid().GetHashCode()).NextDouble() < probability;
        }

        /// <summary>
        /// Returns a float bewteen a given range very random.
        /// </summary>
        /// <param name="minInclusive">Minimium number included.</param>
        /// <param name="maxIncusive">Maxinum number included.</param>
        /// <returns>float</returns>
        public static float RandomRange(float minInclusive, float maxIncusive)
        {
            RandomNumberGenerator rnd = RandomNumberGenerator.Create();
            byte[] bytes = new byte[4];
            rnd.GetNonZeroBytes(bytes);
            // This reseeds UnityEngine.Random's shared state, which changes the sequence for every
            // other user of it. Unity's float Range includes both ends.
            UnityEngine.Random.InitState(BitConverter.ToInt32(bytes, 0));
            return UnityEngine.Random.Range(minInclusive, maxIncusive);
        }

        /// <summary>
        /// Returns a random element of a list very random.
        /// </summary>
        /// <param name="elements">List of elements.</param>
        /// <returns>object</returns>
        public static object RandomFromList(List<object> elements)
        {
            RandomNumberGenerator rnd = RandomNumberGenerator.Create();
            byte[] bytes = new byte[4];
            rnd.GetNonZeroBytes(bytes);
            UnityEngine.Random.InitState(BitConverter.ToInt32(bytes, 0));
            // Unity's int Range excludes its max, so every index can be picked. An empty list
            // throws on the index.
            int index = UnityEngine.Random.Range(0, elements.Count);
            return elements[index];
        }

        /// <summary>
        /// Returns an Integer bewteen a given range very random.
        /// </summary>
        /// <param name="minInclusive">Minimium number included.</param>
        /// <param name="maxIncusive">Maxinum number included.</param>
        /// <returns>float</returns>
        public static int RandomRange(int minInclusive, int maxIncusive)
        {
            RandomNumberGenerator rnd = RandomNumberGenerator.Create();
            byte[] bytes = new byte[4];
            rnd.GetNonZeroBytes(bytes);
            UnityEngine.Random.InitState(BitConverter.ToInt32(bytes, 0));
            // The +1 is needed because Unity's int Range excludes its upper bound: (1, 6) yields 1
            // to 6.
            return UnityEngine.Random.Range(minInclusive, maxIncusive + 1);
        }
    }
}
