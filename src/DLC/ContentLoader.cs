/*
 * Fetches the content file once, from Start, in a coroutine: after the request completes,
 * Content.Load runs only if there was no error, and the result is logged and passed to
 * OnFetchCompleted when a handler is set.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DLC
{
    public class ContentLoader : MonoBehaviour
    {
        public static Action<bool> OnFetchCompleted;

        void Start()
        {
            StartCoroutine(Fetch());
        }

        IEnumerator Fetch()
        {
            using (WWW www = new WWW(URLManager.ContentUrl))
            {
                yield return www;
                bool isComplete = string.IsNullOrEmpty(www.error) && Content.Load(www.text);
                Debug.Log(isComplete ? "Content fetched" : "Content fetch failed: " + www.error);
                if (OnFetchCompleted != null)
                {
                    OnFetchCompleted(isComplete);
                }
            }
        }
    }
}
