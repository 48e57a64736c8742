namespace Mars.Core
{
    /// <summary>
    /// Process-wide settings (e.g. "bugly": the crash reporter's app id).
    /// </summary>
    public static class GlobalData
    {
        public static Dbase Data = new Dbase();

        public static object Query(string key)
        {
            return Data.Query(key);
        }
    }
}
