using System.IO;
using UnityEngine;

namespace BraleVia
{
    public static class IO
    {
        /// <summary>
        /// Save a file in the native data location.
        /// </summary>
        /// <param name="filename">Name of the file to write in.</param>
        /// <param name="contents">Contents of the file to write in.</param>
        public static bool SaveFile(string filename, string contents)
        {
            // filename is resolved under persistentDataPath, but an absolute filename replaces
            // that root in Path.Combine.
            var path = Path.Combine(Application.persistentDataPath, filename);
            try
            {
                // This creates or overwrites the file but not missing folders. Any exception is
                // logged and reported as false.
                File.WriteAllText(path, contents);
                return true;
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(string.Format("Failed to SAVE to {0} with exception {1}", path, e));
                return false;
            }
        }

        /// <summary>
        /// Load a file from the native data location.
        /// </summary>
        /// <param name="filename">Name of the file to load.</param>
        /// <param name="result">Contents of the file.</param>
        /// <returns>True if file was found and loaded, false if not.</returns>
        public static bool LoadFile(string filename, out string result)
        {
            var path = Path.Combine(Application.persistentDataPath, filename);
            try
            {
                result = File.ReadAllText(path);
                return true;
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(string.Format("Failed to LOAD from {0} with exception {1}", path, e));
                // result is always assigned and is empty on failure, so callers must check the
                // return value.
                result = "";
                return false;
            }
        }

        /// <summary>
        /// Deletes a file from the native data location.
        /// </summary>
        /// <param name="filename">Name of the file to delete.</param>
        public static bool DeleteFile(string filename)
        {
            var path = Path.Combine(Application.persistentDataPath, filename);
            try
            {
                // File.Delete does not throw for a missing file, so that case returns true.
                File.Delete(path);
                return true;
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(string.Format("Failed to DELETE from {0} with exception {1}", path, e));
                return false;
            }
        }
    }
}
