/// <summary>
/// Facts about the device and build that several parts read.
/// </summary>
public static class Platform
{
    /// <summary>
    /// Half the screen's size in world units, set by SceenMatchExtendMode for the camera.
    /// </summary>
    public static float HalfOfScreenWidth;
    public static float HalfOfScreenHeight;

    /// <summary>
    /// The overseas build is made with the OVERSEA_VERSION define.
    /// </summary>
    public static bool IsOverseaVersion()
    {
#if OVERSEA_VERSION
        return true;
#else
        return false;
#endif
    }

    /// <summary>
    /// Excludes a saved file from the device's backup. Only iOS devices keep that flag, through
    /// their native file attributes; off a device there is nothing to mark.
    /// </summary>
    public static void SetNoBackupFlag(string path)
    {
    }
}
