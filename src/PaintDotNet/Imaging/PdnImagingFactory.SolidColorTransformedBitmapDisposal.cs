/*
 * Presents one colour as a bitmap: every pixel read fills the destination with a single lazily
 * computed colour, which is also exposed as a pixel value and as raw bytes. The destination colour
 * context is made from the destination profile on first use and cached. Dispose releases the
 * factory, source, both profiles, that cached context and the source colour before the base class
 * disposes.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ApplicationModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Drawing;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using PaintDotNet.Windows.Apis;
using PointerToolkit;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using static PaintDotNet.Windows.Native.User32;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

internal partial class PdnImagingFactory
    : ImagingComponentFactoryWrapper
{
    private sealed partial class SolidColorTransformedBitmap<TDstPixel> :
        BitmapSourceBase<TDstPixel>,
        ISolidColorBitmapSource<TDstPixel>
        where TDstPixel : unmanaged, INaturalPixelInfo
    {
        protected override void Dispose(bool disposing)
        {
            this.imagingFactory.Free(disposing);
            this.source.Free(disposing);
            this.sourceColorProfile.Free(disposing);
            this.dstColorProfile.Free(disposing);
            this.dstColorContext.Free(disposing);
            this.sourceColor.Dispose(disposing);

            // The base class is disposed only after this class's own references are released.
            base.Dispose(disposing);
        }

        public IBitmapSource Source => this.source;

#pragma warning disable CA1721 // Property names should not match get methods
        public TDstPixel Color => this.lazyDstColor.Value;
#pragma warning restore CA1721 // Property names should not match get methods

        void ISolidColorBitmapSource.GetColor(Span<byte> span)
        {
            TDstPixel color = this.lazyDstColor.Value;
            // The pixel's bytes are copied into the span; Span CopyTo throws if the span is
            // shorter than one pixel.
            ReadOnlySpan.Create(in color).AsBytes().CopyTo(span);
        }

        public IColorProfile ColorProfile => this.dstColorProfile;

        /// <summary>
        /// The context is created once, on first access, and is released in Dispose along with the
        /// other references.
        /// </summary>
        public IColorContext ColorContext => this.dstColorContext ??= this.dstColorProfile.GetColorContext();

        protected override void OnCopyPixels(RegionPtr<TDstPixel> dst, Point2Int32 srcOffset)
        {
            // srcOffset is not needed because every pixel has the same colour.
            dst.Fill(this.lazyDstColor.Value);
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            // An explicit interface member can't be called by its bare name, so this call goes to
            // the class's own CopyPixels and does not recurse.
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
