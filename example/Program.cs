/*
 * Runs the library's helpers once from the command line and prints each result: a formatted time,
 * a string encrypted and then decrypted, a colour parsed from a hex string, and the normal and
 * centre of three points. When a first argument is given, it also fetches a news feed from that
 * address and prints each item's title or the error.
 */
using System;
using System.Collections;
using UnityEngine;

namespace BraleVia.Example
{
    /// <summary>
    /// Calls the library as a game script would, and steps a coroutine as the engine would.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine(General.FormatTime(125.5f));

            string secret = Crypt.EncryptToBase64("Saved game", "key seed", "salt1234");
            Console.WriteLine(secret + " -> " + Crypt.DecryptFromBase64(secret, "key seed", "salt1234"));

            Console.WriteLine(Graphics.ConvertHexStringToColor("#FF800080"));

            Vector3[] points = { new Vector3(0f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(0f, 0f, 2f) };
            Console.WriteLine("normal " + Graphics.GetNormal(points) + ", center " + Graphics.GetCenter(points));

            if (args.Length > 0)
            {
                NewsFeed feed = new NewsFeed();
                feed.OnSuccess = elements => Array.ForEach(elements, element => Console.WriteLine(element.Title));
                feed.OnError = error => Console.WriteLine("error: " + error);
                // The handlers must be set before this call. Looping MoveNext to the end does the
                // engine's stepping, so OnSuccess or OnError runs inside the loop.
                IEnumerator request = feed.GetRequest(args[0]);
                while (request.MoveNext())
                {
                }
            }
        }
    }
}
