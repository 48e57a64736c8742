using System;

namespace Mars.Core
{
    public class RandomEx
    {
        public static RandomEx I = new RandomEx();

        Random random = new Random();

        /// <summary>
        /// A number in [0, n).
        /// </summary>
        public int Next(int n)
        {
            return random.Next(n);
        }
    }
}
