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
                // Compares by value, so equal strings and boxed values match.
                if (Equals(element, item))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
