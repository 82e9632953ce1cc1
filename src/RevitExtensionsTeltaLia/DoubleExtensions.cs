using System;

namespace RevitExtensionsTeltaLia
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// True when both values agree to the given number of decimal places.
        /// </summary>
        public static bool AlmostEquals(this double value, double other, int precision)
            => Math.Round(value, precision) == Math.Round(other, precision);
    }
}
