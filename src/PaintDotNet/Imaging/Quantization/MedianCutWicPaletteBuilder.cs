/*
 * Builds a palette by handing the whole bitmap to the imaging factory's palette-from-bitmap call
 * and copying the resulting colors into a PaletteTable. Histogram input is refused.
 */
using System;
using PaintDotNet.Direct2D1;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging.Quantization
{
    internal sealed class MedianCutWicPaletteBuilder
        : IPaletteBuilder
    {
        public MedianCutWicPaletteBuilder()
        {
        }

        public PaletteTable GeneratePalette(IBitmapSource source, int maxColorCount, bool addTransparentColor, ICancellationToken cancelToken)
        {
            using IPalette palette = ImagingFactory.Instance.CreatePaletteFromBitmap(source, maxColorCount, addTransparentColor);
            // The colors are copied into the table before the using declaration disposes the
            // palette at method exit.
            return new PaletteTable(palette.Colors);
        }

        /// <summary>
        /// Reporting false steers callers to the bitmap overload; the histogram overload always
        /// throws NotSupportedException.
        /// </summary>
        bool IPaletteBuilder.CanGeneratePaletteFromColorHistogram => false;

        PaletteTable IPaletteBuilder.GeneratePalette(ColorHistogram<ColorBgr24> histogram, int maxColorCount, bool addtransparentColor, ICancellationToken cancelToken)
        {
            throw new NotSupportedException();
        }
    }
}
