/*
 * Keeps an int in memory only in masked form. EncryptInt stores it XORed with two random seeds
 * picked once per process by EncryptValueUtils. Each conversion, comparison, hash or ToString
 * decrypts both copies and checks that they agree. A mismatch first invokes the static
 * ValueCheckAbnormal callback, if set, and then throws MemoryCheatException. Arithmetic operators
 * return a plain int, which is masked again only when assigned back through the implicit
 * conversion. EncryptValueUtils also has long, float and double variants with the same two-copy
 * check.
 */
using System;
using UnityEngine;

namespace Mars.Core
{
    public struct EncryptInt
    {
        public static Action<string> ValueCheckAbnormal;

        /// <summary>
        /// Both fields hold the same value XORed with different seeds. A default EncryptInt has
        /// both fields zero, which unmask to the two seeds; unless the seeds were drawn equal,
        /// reading it throws.
        /// </summary>
        private int check;

        private int val;

        public EncryptInt(int value)
        {
            EncryptValueUtils.Encrypt(value, out var encryptValue, out var checkValue);
            val = encryptValue;
            check = checkValue;
        }

        /// <summary>
        /// Copies the masked fields as they are, so no check runs here.
        /// </summary>
        public EncryptInt(EncryptInt a)
        {
            check = a.check;
            val = a.val;
        }

        public static implicit operator int(EncryptInt value)
        {
            return EncryptValueUtils.DecryptInt(value.val, value.check);
        }

        public static implicit operator EncryptInt(int value)
        {
            return new EncryptInt(value);
        }

        /// <summary>
        /// Returns a plain int: x = x + 1 decrypts, adds, and re-masks only through the assignment.
        /// Overflow wraps in the default unchecked context.
        /// </summary>
        public static int operator +(EncryptInt lhs, int rhs)
        {
            return ((int) lhs + rhs);
        }

        public static int operator -(EncryptInt lhs, int rhs)
        {
            return ((int) lhs - rhs);
        }

        public static int operator *(EncryptInt lhs, int rhs)
        {
            return ((int) lhs * rhs);
        }

        public static int operator /(EncryptInt lhs, int rhs)
        {
            // A zero divisor throws DivideByZeroException after the decrypt check has passed.
            return ((int) lhs / rhs);
        }

        public static bool operator ==(EncryptInt lhs, int rhs)
        {
            return ((int) lhs == rhs);
        }

        public static bool operator !=(EncryptInt lhs, int rhs)
        {
            return !(lhs == rhs);
        }

        public static bool operator >(EncryptInt lhs, int rhs)
        {
            return ((int) lhs > rhs);
        }

        public static bool operator >=(EncryptInt lhs, int rhs)
        {
            return ((int) lhs >= rhs);
        }

        public static bool operator <(EncryptInt lhs, int rhs)
        {
            return ((int) lhs < rhs);
        }

        public static bool operator <=(EncryptInt lhs, int rhs)
        {
            return ((int) lhs <= rhs);
        }

        public static bool operator ==(EncryptInt lhs, EncryptInt rhs)
        {
            return ((int) lhs == (int) rhs);
        }

        public static bool operator !=(EncryptInt lhs, EncryptInt rhs)
        {
            return !((int) lhs == (int) rhs);
        }

        public static bool operator >(EncryptInt lhs, EncryptInt rhs)
        {
            return ((int) lhs > (int) rhs);
        }

        public static bool operator >=(EncryptInt lhs, EncryptInt rhs)
        {
            return ((int) lhs >= (int) rhs);
        }

        public static bool operator <(EncryptInt lhs, EncryptInt rhs)
        {
            return ((int) lhs < (int) rhs);
        }

        public static bool operator <=(EncryptInt lhs, EncryptInt rhs)
        {
            return ((int) lhs <= (int) rhs);
        }

        public static bool operator ==(int lhs, EncryptInt rhs)
        {
            return (lhs == (int) rhs);
        }

        public static bool operator !=(int lhs, EncryptInt rhs)
        {
            return !(lhs == (int) rhs);
        }

        public static bool operator >(int lhs, EncryptInt rhs)
        {
            return (lhs > (int) rhs);
        }

        public static bool operator >=(int lhs, EncryptInt rhs)
        {
            return (lhs >= (int) rhs);
        }

        public static bool operator <(int lhs, EncryptInt rhs)
        {
            return (lhs < (int) rhs);
        }

        public static bool operator <=(int lhs, EncryptInt rhs)
        {
            return (lhs <= (int) rhs);
        }


        public override string ToString()
        {
            return EncryptValueUtils.DecryptInt(val, check).ToString();
        }

        public override bool Equals(object obj)
        {
            // This compares the unmasked int with obj, a boxed int or EncryptInt.
            return obj is EncryptInt ? this == (EncryptInt) obj : ((int) this).Equals(obj);
        }

        public override int GetHashCode()
        {
            // Hashing the decrypted value keeps GetHashCode consistent with Equals.
            return ((int) this).GetHashCode();
        }
    }

    internal static class EncryptValueUtils
    {
        private static int valueSeed;
        private static long value64Seed;
        private static int checkValueSeed;
        private static long checkValue64Seed;

        /// <summary>
        /// Seeds are drawn once per process, so masked pairs saved in one run cannot be read back
        /// with another run's seeds. Each 32-bit seed lies in [0x10000000, int.MaxValue).
        /// </summary>
        static EncryptValueUtils()
        {
            var rand = new System.Random();
            valueSeed = rand.Next(0x10000000, int.MaxValue);
            // The doubling is done in 32-bit int arithmetic before widening. A seed of 0x50000000
            // therefore becomes -1610612736, and the long seed's upper 32 bits are all ones.
            value64Seed = valueSeed + valueSeed;
            checkValueSeed = rand.Next(0x10000000, int.MaxValue);
            checkValue64Seed = checkValueSeed + checkValueSeed;
        }


        /// <summary>
        /// The float's bytes are reinterpreted as an int and masked like one.
        /// </summary>
        public static void Encrypt(float srcValue, out int encryptValue, out int checkValue)
        {
            byte[] bytes = BitConverter.GetBytes(srcValue);
            encryptValue = BitConverter.ToInt32(bytes, 0) ^ valueSeed;
            checkValue = BitConverter.ToInt32(bytes, 0) ^ checkValueSeed;
        }

        /// <summary>
        /// A double is masked through its 64-bit pattern on the long path; DecryptDouble reverses
        /// this.
        /// </summary>
        public static void Encrypt(double srcValue, out long encryptValue, out long checkValue)
        {
            Encrypt(BitConverter.DoubleToInt64Bits(srcValue), out encryptValue, out checkValue);
        }

        public static void Encrypt(int srcValue, out int encryptValue, out int checkValue)
        {
            encryptValue = srcValue ^ valueSeed;
            checkValue = srcValue ^ checkValueSeed;
        }

        public static void Encrypt(long srcValue, out long encryptValue, out long checkValue)
        {
            encryptValue = srcValue ^ value64Seed;
            checkValue = srcValue ^ checkValue64Seed;
        }

        /// <summary>
        /// The callback is invoked first. If it throws, its exception propagates in place of
        /// MemoryCheatException.
        /// </summary>
        public static void ThrowException()
        {
            if (EncryptInt.ValueCheckAbnormal != null)
            {
                EncryptInt.ValueCheckAbnormal("checkValue");
            }

            throw new MemoryCheatException();
        }

        public static int DecryptInt(int encryptValue, int checkValue)
        {
            encryptValue ^= valueSeed;
            checkValue ^= checkValueSeed;
            // Unmasking each copy with its own seed must give the same int. Any difference means
            // the two fields were not written together by Encrypt.
            if (encryptValue != checkValue)
            {
                EncryptValueUtils.ThrowException();
            }

            return encryptValue;
        }

        public static long DecryptLong(long encryptValue, long checkValue)
        {
            encryptValue ^= value64Seed;
            checkValue ^= checkValue64Seed;
            if (encryptValue != checkValue)
            {
                EncryptValueUtils.ThrowException();
            }

            return encryptValue;
        }

        public static double DecryptDouble(long encryptValue, long checkValue)
        {
            return BitConverter.Int64BitsToDouble(DecryptLong(encryptValue, checkValue));
        }

        public static float DecryptFloat(int encryptValue, int checkValue)
        {
            float value = BitConverter.ToSingle(BitConverter.GetBytes(encryptValue ^ valueSeed), 0);
            float check = BitConverter.ToSingle(BitConverter.GetBytes(checkValue ^ checkValueSeed), 0);
            if (value != check)
            {
                // NaN never equals itself, so a stored NaN would always fail the comparison. The
                // check is therefore waived only when both decrypted copies are NaN.
                if (!Single.IsNaN(value) || !Single.IsNaN(check))
                {
                    EncryptValueUtils.ThrowException();
                }
            }

            return value;
        }
    }

    public class MemoryCheatException : Exception
    {
        public MemoryCheatException()
        {
        }
    }
}
