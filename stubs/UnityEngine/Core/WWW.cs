// Stand-in for UnityEngine.WWW: a GET through the UnityWebRequest stand-in, yielded as a CustomYieldInstruction.
// Images are not decoded headless: texture gives a blank texture.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest m_Request;

        public WWW(string url)
        {
            m_Request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET, new DownloadHandlerBuffer(), null);
            m_Request.SendWebRequest();
        }

        public override bool keepWaiting { get { return !m_Request.isDone; } }

        public bool isDone { get { return m_Request.isDone; } }

        public string url { get { return m_Request.url; } }

        public string error { get { return m_Request.error; } }

        public string text { get { return m_Request.isDone && m_Request.downloadHandler.data != null ? m_Request.downloadHandler.text : ""; } }

        public byte[] bytes { get { return m_Request.isDone ? m_Request.downloadHandler.data ?? new byte[0] : new byte[0]; } }

        public Texture2D texture { get { return new Texture2D(2, 2); } }

        /// <summary>
        /// Leaves the texture as it is in this stub, unlike Unity, which loads the downloaded image
        /// into it.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture) { }

        public static string EscapeURL(string s) { return UnityWebRequest.EscapeURL(s); }

        public static string UnEscapeURL(string s) { return UnityWebRequest.UnEscapeURL(s); }

        public void Dispose() { m_Request.Dispose(); }
    }
}
