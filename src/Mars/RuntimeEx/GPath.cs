namespace Mars.RuntimeEx
{
    /// <summary>
    /// Asset paths always use '/', whatever the platform.
    /// </summary>
    public static class GPath
    {
        /// <summary>
        /// "a/b/s" gives "a/b"; a path without a directory gives "".
        /// </summary>
        public static string GetDirectoryName(string path)
        {
            path = path.Replace('\\', '/');
            int index = path.LastIndexOf('/');
            return index < 0 ? string.Empty : path.Substring(0, index);
        }
    }
}
