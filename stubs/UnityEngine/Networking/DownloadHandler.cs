// Stands in for UnityEngine.Networking.DownloadHandler and DownloadHandlerScript: the callbacks UnityWebRequest feeds on the frame loop.
namespace UnityEngine.Networking
{
    public partial class DownloadHandler
    {
        protected virtual bool ReceiveData(byte[] data, int dataLength)
        {
            return true;
        }

        protected virtual void ReceiveContentLengthHeader(ulong contentLength)
        {
        }

        /// <summary>
        /// What UnityWebRequest.downloadProgress returns while the request runs.
        /// </summary>
        protected virtual float GetProgress()
        {
            return 0f;
        }

        protected virtual void CompleteContent()
        {
        }

        protected virtual byte[] GetData()
        {
            return null;
        }

        internal bool Receive(byte[] data, int dataLength)
        {
            return ReceiveData(data, dataLength);
        }

        internal void ReceiveLength(ulong contentLength)
        {
            ReceiveContentLengthHeader(contentLength);
        }

        internal float Progress()
        {
            return GetProgress();
        }

        internal void Complete()
        {
            CompleteContent();
        }
    }

    public partial class DownloadHandlerScript : DownloadHandler
    {
    }
}
