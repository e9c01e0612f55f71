namespace PaintDotNet
{
    internal static class BitCountExtensions
    {
        /// <summary>
        /// The number of whole bytes that hold the given number of bits (9 bits need 2 bytes).
        /// </summary>
        public static int BitsToBytesCeiling(this int bits)
        {
            return (bits + 7) / 8;
        }
    }
}
