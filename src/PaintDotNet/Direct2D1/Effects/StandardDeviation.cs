namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Contains algorithms to convert between the Direct2D standard deviation and Blur Radius.
    /// </summary>
    internal static class StandardDeviation
    {
        /// <summary>
        /// The radius is taken as three standard deviations. For example, a radius of 9 gives 3.
        /// </summary>
        public static double FromRadius(double radius) => radius / 3.0;

        /// <summary>
        /// The division is done in double, then narrowed to float.
        /// </summary>
        public static float FromRadius(float radius) => (float)(radius / 3.0);

        public static double ToRadius(double standardDeviation) => standardDeviation * 3.0;

        public static float ToRadius(float standardDeviation) => (float)(standardDeviation * 3.0);
    }
}
