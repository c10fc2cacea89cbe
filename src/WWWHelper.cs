/*
 * Fetches a fixed text file over HTTP in a coroutine and passes its body to a callback.
 * GetFacebookVersion starts the request, and GetText waits for the response and calls back only
 * when no network error occurred.
 */
using UnityEngine.Networking;
using System;
using LorvaTor;
using System.Collections;
public class WWWHelper : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Holds the latest request, so starting another fetch replaces the reference to the previous
    /// one.
    /// </summary>
    UnityWebRequest m_WWW = null;
    public void GetFacebookVersion(Action<string> i_Callback)
    {
        StartCoroutine(GetText("http://www.gamestudio.example/Version.txt", i_Callback));
    }

    IEnumerator GetText(string i_URL, Action<string> i_Callback)
    {
        m_WWW = UnityWebRequest.Get(i_URL);
        yield return m_WWW.SendWebRequest();

        if (m_WWW.isNetworkError)
        {
        }
        else
        {
            // isNetworkError does not cover HTTP error statuses, so a server error page still
            // reaches the callback as text, while a network failure gives no callback at all.
            i_Callback.InvokeSafe(m_WWW.downloadHandler.text);
        }
    }
}
