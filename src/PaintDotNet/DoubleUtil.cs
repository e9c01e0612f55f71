using System;

namespace PaintDotNet
{
    internal static class DoubleUtil
    {
        private static readonly object boxedZero = 0.0;
        private static readonly object boxedOne = 1.0;
        private static readonly object boxedNaN = double.NaN;

        /// <summary>
        /// The value boxed; 0, 1 and NaN (the usual defaults of properties) share one box each.
        /// </summary>
        public static object GetBoxed(double value)
        {
            if (double.IsNaN(value))
            {
                return boxedNaN;
            }
            else if (value == 0.0 && !double.IsNegative(value))
            {
                return boxedZero;
            }
            else if (value == 1.0)
            {
                return boxedOne;
            }

            return value;
        }

        /// <summary>
        /// The value kept within [min, max]; NaN stays NaN.
        /// </summary>
        public static double Clamp(double value, double min, double max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>
        /// Rounded toward zero, clamped to the byte range; NaN gives 0.
        /// </summary>
        public static byte ClampToByte(double value)
        {
            if (double.IsNaN(value) || value <= 0.0)
            {
                return 0;
            }

            return value >= 255.0 ? (byte)255 : (byte)value;
        }

        /// <summary>
        /// Rounded toward zero, clamped to the long range; NaN gives 0.
        /// </summary>
        public static long ClampToInt64(double value)
        {
            if (double.IsNaN(value))
            {
                return 0;
            }
            else if (value >= long.MaxValue)
            {
                return long.MaxValue;
            }
            else if (value <= long.MinValue)
            {
                return long.MinValue;
            }

            return (long)value;
        }

        public static unsafe void ConvertToFloats(double* pSrc, int count, float* pDst)
        {
            for (int i = 0; i < count; ++i)
            {
                pDst[i] = (float)pSrc[i];
            }
        }
    }
}
