namespace PaintDotNet
{
    /// <summary>
    /// An operation that combines two pixels into one: a blend or composition of a right-hand
    /// pixel (the source) onto a left-hand one (the destination). Subclasses give the single-pixel
    /// form; the span and region forms apply it pixel by pixel unless a subclass does better.
    /// </summary>
    public abstract class BinaryPixelOp
    {
        public abstract ColorBgra Apply(ColorBgra lhs, ColorBgra rhs);

        /// <summary>
        /// dst[i] = Apply(dst[i], src[i]) for the length pixels.
        /// </summary>
        public virtual unsafe void Apply(ColorBgra* dst, ColorBgra* src, int length)
        {
            for (int i = 0; i < length; ++i)
            {
                dst[i] = Apply(dst[i], src[i]);
            }
        }

        /// <summary>
        /// output[i] = Apply(lhs[i], rhs[i]) for the length pixels; output may be lhs or rhs.
        /// </summary>
        public virtual unsafe void Apply(ColorBgra* output, ColorBgra* lhs, ColorBgra* rhs, int length)
        {
            for (int i = 0; i < length; ++i)
            {
                output[i] = Apply(lhs[i], rhs[i]);
            }
        }

        /// <summary>
        /// Combines src onto dst, row by row; both regions have the same size.
        /// </summary>
        public unsafe void Apply(RegionPtr<ColorBgra> dst, RegionPtr<ColorBgra> src)
        {
            if (dst.Width != src.Width || dst.Height != src.Height)
            {
                throw new System.ArgumentException($"the regions differ in size: {dst.Width}x{dst.Height} and {src.Width}x{src.Height}");
            }

            for (int y = 0; y < dst.Height; ++y)
            {
                ColorBgra* dstRow = (ColorBgra*)((byte*)dst.Ptr + (long)y * dst.Stride);
                ColorBgra* srcRow = (ColorBgra*)((byte*)src.Ptr + (long)y * src.Stride);
                Apply(dstRow, srcRow, dst.Width);
            }
        }
    }
}
