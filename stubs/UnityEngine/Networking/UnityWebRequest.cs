// Stands in for UnityEngine.Networking.UnityWebRequest: real HTTP GET through HttpClient, the body handed to the download handler on the frame loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        static readonly HttpClient http = new HttpClient() { Timeout = Timeout.InfiniteTimeSpan };

        public string url;
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        CancellationTokenSource cancel = new CancellationTokenSource();
        ConcurrentQueue<byte[]> chunks = new ConcurrentQueue<byte[]>();
        long contentLength = -1;
        bool lengthSent;
        long received;
        volatile bool finished;
        volatile string failure;

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        /// <summary>
        /// What the script handler reports, or with no handler the share of the announced length
        /// received so far (0 while unknown); 1 once done.
        /// </summary>
        public float downloadProgress
        {
            get
            {
                if (isDone)
                    return 1f;
                if (downloadHandler != null)
                    return downloadHandler.Progress();
                long length = Interlocked.Read(ref contentLength);
                return length > 0 ? (float)received / length : 0f;
            }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            WebRequestPump.Add(this);
            Task.Run(Fetch);
            return new UnityWebRequestAsyncOperation() { request = this };
        }

        async Task Fetch()
        {
            try
            {
                using (HttpResponseMessage response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    Interlocked.Exchange(ref contentLength, response.Content.Headers.ContentLength ?? -1);
                    Stream body = await response.Content.ReadAsStreamAsync(cancel.Token);
                    byte[] buffer = new byte[16384];
                    int n;
                    while ((n = await body.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                        chunks.Enqueue(buffer[..n]);
                    // Here any status outside the 2xx range marks isHttpError, while Unity's
                    // isHttpError is for response codes of 400 and above; in both the body is
                    // still handed on and CompleteContent still runs.
                    if (!response.IsSuccessStatusCode)
                    {
                        isHttpError = true;
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
            }
            finished = true;
        }

        /// <summary>
        /// One frame: the content length once known, every chunk received since the last frame,
        /// then the end (CompleteContent, or the network error).
        /// </summary>
        internal void OnFrame()
        {
            if (isDone)
                return;
            bool ended = finished;
            long length = Interlocked.Read(ref contentLength);
            if (!lengthSent && length >= 0 && downloadHandler != null)
            {
                lengthSent = true;
                downloadHandler.ReceiveLength((ulong)length);
            }
            byte[] chunk;
            while (chunks.TryDequeue(out chunk))
            {
                received += chunk.Length;
                if (downloadHandler != null && !downloadHandler.Receive(chunk, chunk.Length))
                {
                    Abort();
                    return;
                }
            }
            if (!ended)
                return;
            if (failure != null)
            {
                isNetworkError = true;
                error = failure;
            }
            else if (downloadHandler != null)
            {
                downloadHandler.Complete();
            }
            isDone = true;
            WebRequestPump.Remove(this);
        }

        public void Abort()
        {
            if (isDone)
                return;
            cancel.Cancel();
            isNetworkError = true;
            error = "Request aborted";
            isDone = true;
            WebRequestPump.Remove(this);
        }

        /// <summary>
        /// Unity's Dispose aborts the request and by default disposes its download handler; this
        /// one only cancels the fetch and stops the frame callbacks, so isDone, error and the
        /// handler stay as they were.
        /// </summary>
        public void Dispose()
        {
            cancel.Cancel();
            WebRequestPump.Remove(this);
        }
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;

        public override bool isDone
        {
            get { return request.isDone; }
        }
    }

    /// <summary>
    /// Feeds the requests in flight from Update, on a hidden object made when first needed.
    /// </summary>
    internal partial class WebRequestPump : MonoBehaviour
    {
        static WebRequestPump instance;
        static List<UnityWebRequest> requests = new List<UnityWebRequest>();

        internal static void Add(UnityWebRequest request)
        {
            if (instance == null)
            {
                requests.Clear();
                GameObject go = new GameObject("UnityWebRequest");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<WebRequestPump>();
            }
            requests.Add(request);
        }

        internal static void Remove(UnityWebRequest request)
        {
            requests.Remove(request);
        }

        void Update()
        {
            foreach (UnityWebRequest request in requests.ToArray())
                request.OnFrame();
        }
    }
}
