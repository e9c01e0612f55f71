/*
 * Small queries and conversions on Int32Size.
 */
namespace PaintDotNet.Rendering
{
    public static class Int32SizeExtensions
    {
        /// <summary>
        /// A 0x5 size is empty but not zero; only 0x0 is both.
        /// </summary>
        public static bool IsEmpty(this Int32Size size)
        {
            return size.Width == 0 || size.Height == 0;
        }

        public static bool IsZero(this Int32Size size)
        {
            return size.Width == 0 && size.Height == 0;
        }

        public static long Area(this Int32Size size)
        {
            // Casting Height first makes the product 64-bit, so 65536 by 65536 gives 4294967296
            // instead of overflowing int.
            return size.Width * (long)size.Height;
        }

        public static System.Drawing.Size ToGdipSize(this Int32Size size)
        {
            return new System.Drawing.Size(size.Width, size.Height);
        }
    }
}
