using System;

namespace BravaTro.Common
{
    /// <summary>
    /// Holds static helpers that work on any Array regardless of element type.
    /// </summary>
    public static class ArrayHelper
    {
        public static bool  Contains(Array array, Object item)
        {
            foreach (Object element in array)
            {
                // Compares Object references, so boxed value types or equal but distinct strings
                // never match.
                if (element == item)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
