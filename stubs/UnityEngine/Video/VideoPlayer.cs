// Stands in for Unity's VideoPlayer (UnityEngine.Video): nothing plays; it raises its events when the host or a test asks.
namespace UnityEngine.Video
{
    public partial class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event EventHandler started;
        public event EventHandler frameDropped;
        public event EventHandler seekCompleted;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;
        public event TimeEventHandler clockResyncOccurred;

        /// <summary>Raises one of the five plain events by its name.</summary>
        public void RaiseEvent(string name)
        {
            EventHandler handler = name == "prepareCompleted" ? prepareCompleted
                : name == "loopPointReached" ? loopPointReached
                : name == "started" ? started
                : name == "frameDropped" ? frameDropped
                : name == "seekCompleted" ? seekCompleted : null;
            if (handler != null)
            {
                handler(this);
            }
        }

        public void RaiseErrorReceived(string message)
        {
            if (errorReceived != null)
            {
                errorReceived(this, message);
            }
        }

        public void RaiseFrameReady(long frameIdx)
        {
            if (frameReady != null)
            {
                frameReady(this, frameIdx);
            }
        }

        public void RaiseClockResyncOccurred(double seconds)
        {
            if (clockResyncOccurred != null)
            {
                clockResyncOccurred(this, seconds);
            }
        }
    }
}
