namespace PaintDotNet
{
    internal static class ObjectUtil
    {
        /// <summary>
        /// Exchanges the values of the two variables.
        /// </summary>
        public static void Swap<T>(ref T a, ref T b)
        {
            (a, b) = (b, a);
        }
    }
}
