namespace PaintDotNet
{
    /// <summary>
    /// Convenience extension class for Int32
    /// </summary>
    public static class Int32Extensions
    {
        /// <summary>
        /// Clamps an integer value to a minimum and maximum
        /// </summary>
        /// <param name="value">The integer value to clamp</param>
        /// <param name="min">The minimum value to which value will be clamped</param>
        /// <param name="max">The maximum value to which value will be clamped</param>
        /// <returns>Clamped value, i.e. if value is below min, the min will be retured.</returns>
        public static int Clamp(this int value, int min, int max)
        {
            // Math.Clamp throws an ArgumentException when min is greater than max; for example,
            // Clamp(15, 0, 10) returns 10 and Clamp(-3, 0, 10) returns 0.
            return System.Math.Clamp(value, min, max);
        }
    }
}
