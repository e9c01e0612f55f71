/*
 * Reports that an allocation is zero-filled unless its options carry the Uninitialized flag.
 */
namespace PaintDotNet.Imaging
{
    internal static class BitmapAllocationOptionsExtensions
    {
        public static bool IsZeroFill(this BitmapAllocationOptions options)
        {
            return !options.HasFlag(BitmapAllocationOptions.Uninitialized);
        }
    }
}
