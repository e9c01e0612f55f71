/*
 * Combines two alpha-only sources of equal size into one ColorAlpha8 source that has the size of
 * the first. It holds a reference to the first source and wraps the second in a buffering source
 * that it owns.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed class MultiplyAlpha8BitmapSource
        : BitmapSourceBase<ColorAlpha8>
    {
        private IBitmapSource<ColorAlpha8> source1;
        private CopyPixelsBufferingSource<ColorAlpha8> source2;

        public MultiplyAlpha8BitmapSource(IBitmapSource<ColorAlpha8> source1, IBitmapSource<ColorAlpha8> source2)
            : base(source1.Size)
        {
            // Mismatched sizes are rejected before any reference is taken.
            Validate.Begin().AreEqual(source1.Size, source2.Size, "source1.Size", "source2.Size").Check();
            this.source1 = source1.CreateRefT();
            this.source2 = new(source2);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref source1, disposing);
            // The buffering wrapper is owned by this object, so it is disposed here directly.
            source2.Dispose(disposing);

            base.Dispose(disposing);
        }
    }
}
