namespace Mars.Core
{
    /// <summary>
    /// Saved data's cipher. By the project's rule no cipher is written here: bytes pass through as
    /// stored.
    /// </summary>
    public static class SecurityUtil
    {
        public static byte[] BinrEncrypt(byte[] bytes)
        {
            return bytes;
        }

        public static byte[] BinrDecrypt(byte[] bytes)
        {
            return bytes;
        }
    }
}
