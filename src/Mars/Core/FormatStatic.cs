namespace Mars.Core
{
    public static class FormatStatic
    {
        // hh:mm:ss
        public static string GetFormatTime(int seconds)
        {
            // For example, 3725 gives "01:02:05". Hours above 99 print with more digits.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }

        // mm:ss, minutes not wrapped into hours
        public static string GetFormatTime2(int seconds)
        {
            // For example, 3725 gives "62:05".
            return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
        }
    }
}
