/*
 * Exposes VideoPlayer event subscription as plain Add and Remove method calls, one pair per event,
 * plus a full-screen playback call that takes its mode arguments as ints. Each Add uses += and
 * each Remove uses -= on the same event, so removing needs the same delegate that was added.
 * Removing a delegate that was never added does nothing, and adding one twice makes it run twice.
 */
using UnityEngine;
using UnityEngine.Video;

public static class VideoPlayerBinder
{
    public static bool PlayFullScreenMovie(string path, Color bgColor, int controlMode, int scalingMode)
    {
        // The ints are cast straight to FullScreenMovieControlMode and FullScreenMovieScalingMode,
        // so callers must pass those enums' numeric values; the bool result comes from
        // Handheld.PlayFullScreenMovie.
        return Handheld.PlayFullScreenMovie(path, bgColor, (FullScreenMovieControlMode)controlMode, (FullScreenMovieScalingMode)scalingMode);
    }

    /// <summary>
    /// Raised when playback reaches the end of the content.
    /// </summary>
    public static void AddVideoPlayerEventOfLoopPointReached(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.loopPointReached += callback;
    }

    public static void RemoveVideoPlayerEventOfLoopPointReached(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.loopPointReached -= callback;
    }

    public static void AddVideoPlayerEventOfPrepareCompleted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.prepareCompleted += callback;
    }

    public static void RemoveVideoPlayerEventOfPrepareCompleted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.prepareCompleted -= callback;
    }

    /// <summary>
    /// Handlers for this event receive the player and a time value, unlike the plain EventHandler
    /// pairs.
    /// </summary>
    public static void AddVideoPlayerEventOfClockResyncOccurred(this VideoPlayer video, VideoPlayer.TimeEventHandler callback)
    {
        video.clockResyncOccurred += callback;
    }

    public static void RemoveVideoPlayerEventOfClockResyncOccurred(this VideoPlayer video, VideoPlayer.TimeEventHandler callback)
    {
        video.clockResyncOccurred -= callback;
    }

    public static void AddVideoPlayerEventOfSeekCompleted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.seekCompleted += callback;
    }

    public static void RemoveVideoPlayerEventOfSeekCompleted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.seekCompleted -= callback;
    }

    /// <summary>
    /// Error handlers receive the player and a message string.
    /// </summary>
    public static void AddVideoPlayerEventOfErrorReceived(this VideoPlayer video, VideoPlayer.ErrorEventHandler callback)
    {
        video.errorReceived += callback;
    }

    public static void RemoveVideoPlayerEventOfErrorReceived(this VideoPlayer video, VideoPlayer.ErrorEventHandler callback)
    {
        video.errorReceived -= callback;
    }

    public static void AddVideoPlayerEventOfFrameDropped(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.frameDropped += callback;
    }

    public static void RemoveVideoPlayerEventOfFrameDropped(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.frameDropped -= callback;
    }

    public static void AddVideoPlayerEventOfStarted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.started += callback;
    }

    public static void RemoveVideoPlayerEventOfStarted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.started -= callback;
    }

    /// <summary>
    /// Unity raises frameReady only while the player's sendFrameReadyEvents is enabled; handlers
    /// also receive the frame index.
    /// </summary>
    public static void AddVideoPlayerEventOfFrameReady(this VideoPlayer video, VideoPlayer.FrameReadyEventHandler callback)
    {
        video.frameReady += callback;
    }

    public static void RemoveVideoPlayerEventOfFrameReady(this VideoPlayer video, VideoPlayer.FrameReadyEventHandler callback)
    {
        video.frameReady -= callback;
    }
}
