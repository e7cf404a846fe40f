/*
 * Downloads a JSON news list over HTTP and hands it to callbacks set by the caller. GetRequest is
 * a coroutine that a MonoBehaviour must run. It sends a GET to the given address and routes the
 * three error results to OnError with the request's error text. On success it parses the body
 * through JsonHelper into NewsFeedElement records for OnSuccess. JsonHelper wraps arrays in an
 * object with an Items field because JsonUtility reads and writes only objects at the top level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace BraleVia
{
    public static class JsonHelper
    {
        public static T[] FromJson<T>(string json)
        {
            // The body must be an object such as {"Items":[...]}, with keys matching the element's
            // field names exactly; a bare top-level array is not accepted.
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
            return wrapper.Items;
        }

        public static string ToJson<T>(T[] array)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.Items = array;
            return JsonUtility.ToJson(wrapper);
        }

        public static string ToJson<T>(T[] array, bool prettyPrint)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.Items = array;
            return JsonUtility.ToJson(wrapper, prettyPrint);
        }

        [Serializable]
        private class Wrapper<T>
        {
            public T[] Items;
        }
    }

    [System.Serializable]
    public class NewsFeedElement
    {
        public int ID;
        public string Date;
        public string Title;
        public string Text;
        public string Image;
        public string URL;
        public string Other;
    }

    public class NewsFeed
    {
        public delegate void OnSuccessDelegate(NewsFeedElement[] elements);
        public delegate void OnErrorDelegate(string error);

        /// <summary>
        /// Set these before starting the coroutine. A null delegate means that outcome passes
        /// silently.
        /// </summary>
        public OnSuccessDelegate OnSuccess;
        public OnErrorDelegate OnError;

        public IEnumerator GetRequest(string uri)
        {
            using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
            {
                yield return webRequest.SendWebRequest();

                switch (webRequest.result)
                {
                    case UnityWebRequest.Result.ConnectionError:
                        if (OnError != null)
                        {
                            OnError(webRequest.error);
                        }
                        break;
                    case UnityWebRequest.Result.ProtocolError:
                        if (OnError != null)
                        {
                            OnError(webRequest.error);
                        }
                        break;
                    case UnityWebRequest.Result.DataProcessingError:
                        if (OnError != null)
                        {
                            OnError(webRequest.error);
                        }
                        break;
                    case UnityWebRequest.Result.Success:
                        // The body is parsed before OnSuccess is checked, so it is parsed even
                        // when no one is listening.
                        NewsFeedElement[] response = JsonHelper.FromJson<NewsFeedElement>(webRequest.downloadHandler.text);
                        if (OnSuccess != null)
                        {
                            OnSuccess(response);
                        }
                        break;
                }
            }
        }
    }
}
