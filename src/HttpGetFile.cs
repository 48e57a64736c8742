using System;
using System.Collections;
using System.IO;

/// <summary>
/// 请求二进制数据到文件
/// </summary>
public class HttpGetFile : IEnumerator
{
    public HttpGetFile(string url, string saveFile, string saveFileTmp, int timeoutSecond = 5)
    {
        this.timeoutSecond = timeoutSecond;
        ResourceManager.Instance.StartCoroutine(Download(url, saveFile, saveFileTmp));
    }
    public Exception Error { get; private set; }
    public object Current { get { return IsDone; } }

    public bool IsDone = false;

    public float Progress = 0;

    public bool MoveNext()
    {
        return !IsDone && Error == null;
    }
    public void Reset()
    {
    }
    int timeoutSecond = 5;
    float lastTimeDownload = 0;
    IEnumerator Download(string url, string saveFile, string saveFileTmp)
    {
        if (File.Exists(saveFileTmp))
            File.Delete(saveFileTmp);
        FileStream tmpFs = null;
        try
        {
            tmpFs = File.Open(saveFileTmp, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        }
        catch (Exception e)
        {
            Error = e;
            yield break;
        }
        if (tmpFs.Length > 100)
        {
            tmpFs.Seek(tmpFs.Length - 1, SeekOrigin.Begin);
        }
        lastTimeDownload = UnityEngine.Time.time;
        HttpGetBytes.ResponseHandler result = HttpGetBytes.ResponseHandler.Create();
        var www = UnityEngine.Networking.UnityWebRequest.Get(url);
        www.downloadHandler = result;
        www.SendWebRequest();

        long writeLen = 0;

        while (!www.isDone)
        {
            yield return 0;
            Progress = www.downloadProgress;

            if (Progress != result.LastProgress)
                lastTimeDownload = UnityEngine.Time.time;
            result.LastProgress = Progress;

            if (result.data != null)
            {
                if (tmpFs.CanWrite)
                    tmpFs.Write(result.data, 0, result.data.Length);
                writeLen += result.data.Length;
                result.data = null;
            }
            if (UnityEngine.Time.time - lastTimeDownload > timeoutSecond)
            {
#if UNITY_2017_2_OR_NEWER
                www.Abort();
#else
                www.Dispose();
#endif
                tmpFs.Close();
                Error = new TimeoutException();
                IsDone = true;
                if (File.Exists(saveFileTmp))
                    File.Delete(saveFileTmp);
                yield break;
            }
        }
        if (tmpFs.CanWrite)
        {
            if (result.data != null)
            {
                tmpFs.Write(result.data, 0, result.data.Length);
                writeLen += result.data.Length;
            }
            tmpFs.Flush();
            tmpFs.Close();
        }
        if (www.isNetworkError || www.isHttpError)
        {
            Error = new Exception(www.error);
            www.Dispose();
            IsDone = true;
            if (File.Exists(saveFileTmp))
                File.Delete(saveFileTmp);
            yield break;
        }
        if (result != null)
        {
            Progress = 1.0f;
            if (File.Exists(saveFile))
                File.Delete(saveFile);
            File.Move(saveFileTmp, saveFile);
            www.Dispose();
            IsDone = true;
        }
    }
}
