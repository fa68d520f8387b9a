/*
 * Wraps a WWW request for a URL in a coroutine that yields until the request completes.
 */
using System.Collections;
using UnityEngine;

namespace Net
{
    class WWWLoader
    {
        private IEnumerator Load(string url)
        {
            WWW www = new WWW(url);
            yield return www;
        }
    }
}
