using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Direct2D1.Effects;

public static partial class PassthroughAnalysisDataExtensions
{
    /// <summary>
    /// The data's pixels as a new bitmap of TPixel's pixel format.
    /// </summary>
    public static IBitmap<TPixel> GetBitmap<TPixel>(this IPassthroughAnalysisData data)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return data.GetBitmap(default(TPixel).PixelFormat).CastOrTransferRef<IBitmap<TPixel>>();
    }
}

public sealed partial class PassthroughAnalysisEffect
{
    private sealed partial class PassthroughAnalysisData
    {
        /// <summary>
        /// A copy of the captured pixels (premultiplied, 32-bit float per channel) converted to the
        /// pixel format asked for.
        /// </summary>
        private IBitmap GetBitmap(in PixelFormat format)
        {
            ILockedBitmap<ColorPrgba128Float> bitmap = this.bitmap ?? throw new ObjectDisposedException(nameof(PassthroughAnalysisData));
            using IBitmapSource converter = bitmap.CreateFormatConverter(in format);
            return converter.ToBitmap();
        }
    }
}
