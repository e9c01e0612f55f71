namespace PaintDotNet
{
    /// <summary>
    /// Boxing of doubles for property systems that store values as objects: the most common
    /// values (0 and 1, the defaults of most properties) share one boxed object each.
    /// </summary>
    internal static class DoubleUtil
    {
        private static readonly object boxedZero = 0.0;
        private static readonly object boxedOne = 1.0;

        public static object GetBoxed(this double value)
        {
            // -0.0 == 0.0, so the sign is checked to keep a negative zero as it was given.
            if (value == 0.0 && !double.IsNegative(value))
            {
                return boxedZero;
            }

            if (value == 1.0)
            {
                return boxedOne;
            }

            return value;
        }
    }
}
