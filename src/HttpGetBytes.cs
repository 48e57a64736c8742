using System;
using System.Collections;

/// <summary>
/// 请求二进制数据到内存
/// </summary>
public class HttpGetBytes : IEnumerator
{
    public HttpGetBytes(string url, int timeoutSecond = 5)
    {
        this.timeoutSecond = timeoutSecond;
        ResourceManager.Instance.StartCoroutine(Download(url));
    }

    public Exception Error { get; private set; }
    public object Current { get { return IsDone; } }

    public bool IsDone { get; private set; }

    public float Progress { get; private set; }

    public byte[] Bytes = null;

    public Func<HttpGetBytes, byte[], byte[]> ProcessReceivedData = null;

    public bool MoveNext()
    {
        return !IsDone && Error == null;
    }
    public void Reset()
    {
    }

    int timeoutSecond = 5;
    float lastTimeDownload = 0;
    IEnumerator Download(string url)
    {
        lastTimeDownload = UnityEngine.Time.time;
        var res = ResponseHandler.Create();
        var request = UnityEngine.Networking.UnityWebRequest.Get(url);
        request.downloadHandler = res;
        request.SendWebRequest();
        while (!request.isDone)
        {
            yield return 0;
            Progress = request.downloadProgress;
            if (Progress != res.LastProgress)
                lastTimeDownload = UnityEngine.Time.time;
            res.LastProgress = Progress;
            if (UnityEngine.Time.time - lastTimeDownload > timeoutSecond)
            {
#if UNITY_2017_2_OR_NEWER
                request.Abort();
#else
                request.Dispose();
#endif
                Error = new TimeoutException();
                IsDone = true;
                yield break;
            }
        }
        if (request.isNetworkError || request.isHttpError)
        {
            Error = new Exception(request.error);
        }
        else
        {
            Bytes = res.data;
            if (ProcessReceivedData != null)
                Bytes = ProcessReceivedData(this, Bytes);
        }
        request.Dispose();
        IsDone = true;
    }

    // 自定义请求处理回调
    public class ResponseHandler : UnityEngine.Networking.DownloadHandlerScript
    {
        // 已下载数据长度
        public int receivedLength { get; private set; }
        public ResponseHandler() : base()
        {
        }

        public static ResponseHandler Create() 
        {
            return new ResponseHandler();
        }

        public byte[] data = null;

        protected override byte[] GetData() { return null; }

        protected override bool ReceiveData(byte[] _data, int _dataLength)
        {
            if (_data == null || _data.Length < 1)
                return false;
            receivedLength += _dataLength;
            int kept = data == null ? 0 : data.Length;
            Array.Resize(ref data, kept + _dataLength);
            Array.Copy(_data, 0, data, kept, _dataLength);
            return true;
        }

        private int _contentLength = -1;
        protected override void ReceiveContentLengthHeader(ulong _contentLength)
        {
            this._contentLength = (int)_contentLength;
        }

        public float LastProgress = 0;
        protected override float GetProgress()
        {
            return _contentLength > 0 ? (float)receivedLength / _contentLength : 0f;
        }

        protected override void CompleteContent()
        {
        }
    }

}
