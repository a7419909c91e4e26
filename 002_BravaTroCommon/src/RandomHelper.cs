/*
 * Builds a random decimal number with the given count of digits from one shared Random; leading
 * zeros are possible, so digits 4 may yield 372.
 */
using System;

namespace BravaTro.Common
{
    public static class RandomHelper
    {
        static Random random = new Random();

        public static long GetLong(int digits)
        {
            long result = 0;
            for (int i = 0; i < digits; i++)
            {
                result *= 10;
                result += random.Next(0, 10);
            }

            return result;
        }
    }
}
