using System;

namespace Mars.Core
{
    public static class AssertX
    {
        public static void CheckCondition(bool condition)
        {
            // The exception text does not say which condition failed.
            if (!condition)
            {
                throw new Exception("AssertX.CheckCondition failed");
            }
        }
    }
}
