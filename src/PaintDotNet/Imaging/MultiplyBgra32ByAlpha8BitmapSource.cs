/*
 * Pairs a BGRA source with an alpha-only source of the same size to produce a ColorBgra32 source
 * of that size. It holds its own reference to the color source and wraps the alpha source in a
 * buffering source that it owns.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging
{
    internal sealed class MultiplyBgra32ByAlpha8BitmapSource
        : BitmapSourceBase<ColorBgra32>
    {
        private IBitmapSource<ColorBgra32> source;
        private CopyPixelsBufferingSource<ColorAlpha8> alphaSource;

        public MultiplyBgra32ByAlpha8BitmapSource(IBitmapSource<ColorBgra32> source, IBitmapSource<ColorAlpha8> alphaSource)
            : base(source.Size)
        {
            // Throws ArgumentOutOfRangeException when the two sizes differ.
            ArgumentOutOfRangeException.ThrowIfNotEqual(source.Size, alphaSource.Size, "source.Size");
            this.source = source.CreateRefT();
            this.alphaSource = new CopyPixelsBufferingSource<ColorAlpha8>(alphaSource);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref source, disposing);
            alphaSource.Dispose(disposing);
            base.Dispose(disposing);
        }
    }
}
