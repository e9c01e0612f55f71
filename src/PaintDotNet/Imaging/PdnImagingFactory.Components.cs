using System;

namespace PaintDotNet.Imaging;

// The members of the factory's own pixel format infos that follow from the pixel type itself, and
// the encoder members that the wrappers forward.
internal partial class PdnImagingFactory
{
    /// <summary>
    /// What a pixel format info answers from its pixel type: the format, its size, its channels,
    /// how the channels are stored and whether it has alpha.
    /// </summary>
    private static class PixelTypeInfo<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private static readonly TPixel Pixel = default;

        public static PixelFormat PixelFormat => Pixel.PixelFormat;
        public static int BitsPerPixel => Pixel.BitsPerPixel;
        public static int ChannelCount => Pixel.ChannelCount;
        public static PixelFormatNumericRepresentation NumericRepresentation => Pixel.NumericRepresentation;
        public static bool SupportsTransparency => Pixel.SupportsTransparency;
    }

    private sealed partial class RgbaPixelFormatInfo<TPixel>
        : IPixelFormatInfo2
    {
        public PixelFormat PixelFormat => PixelTypeInfo<TPixel>.PixelFormat;
        public int BitsPerPixel => PixelTypeInfo<TPixel>.BitsPerPixel;
        public int ChannelCount => PixelTypeInfo<TPixel>.ChannelCount;
        public PixelFormatNumericRepresentation NumericRepresentation => PixelTypeInfo<TPixel>.NumericRepresentation;
        public bool SupportsTransparency => PixelTypeInfo<TPixel>.SupportsTransparency;
        public ImagingComponentID ComponentID => this.PixelFormat;

        // "32bpp Bgra32", named like the other built-in infos: the size, then the pixel type
        // without its Color prefix.
        public string FriendlyName => $"{this.BitsPerPixel}bpp {typeof(TPixel).Name.Replace("Color", "", StringComparison.Ordinal)}";
    }

    private sealed partial class AlphaPixelFormatInfo<TAlpha>
        : IPixelFormatInfo2
    {
        public PixelFormat PixelFormat => PixelTypeInfo<TAlpha>.PixelFormat;
        public int BitsPerPixel => PixelTypeInfo<TAlpha>.BitsPerPixel;
        public PixelFormatNumericRepresentation NumericRepresentation => PixelTypeInfo<TAlpha>.NumericRepresentation;
        public bool SupportsTransparency => PixelTypeInfo<TAlpha>.SupportsTransparency;
        public ImagingComponentID ComponentID => this.PixelFormat;
    }

    private sealed partial class CmykPixelFormatInfo<TPixel>
        : IPixelFormatInfo2
    {
        public PixelFormat PixelFormat => PixelTypeInfo<TPixel>.PixelFormat;
        public int BitsPerPixel => PixelTypeInfo<TPixel>.BitsPerPixel;
        public int ChannelCount => PixelTypeInfo<TPixel>.ChannelCount;
        public PixelFormatNumericRepresentation NumericRepresentation => PixelTypeInfo<TPixel>.NumericRepresentation;
        public bool SupportsTransparency => PixelTypeInfo<TPixel>.SupportsTransparency;
        public ImagingComponentID ComponentID => this.PixelFormat;
    }

    private sealed partial class GrayPixelFormatInfo<TGray>
        : IPixelFormatInfo2
    {
        public PixelFormat PixelFormat => PixelTypeInfo<TGray>.PixelFormat;
        public int BitsPerPixel => PixelTypeInfo<TGray>.BitsPerPixel;
        public PixelFormatNumericRepresentation NumericRepresentation => PixelTypeInfo<TGray>.NumericRepresentation;
        public bool SupportsTransparency => PixelTypeInfo<TGray>.SupportsTransparency;
        public ImagingComponentID ComponentID => this.PixelFormat;
    }

    private sealed partial class Generic2ChannelPixelFormatInfo<TPixel>
        : IPixelFormatInfo2
    {
        public PixelFormat PixelFormat => PixelTypeInfo<TPixel>.PixelFormat;
        public int BitsPerPixel => PixelTypeInfo<TPixel>.BitsPerPixel;
        public PixelFormatNumericRepresentation NumericRepresentation => PixelTypeInfo<TPixel>.NumericRepresentation;
        public bool SupportsTransparency => PixelTypeInfo<TPixel>.SupportsTransparency;
        public ImagingComponentID ComponentID => this.PixelFormat;
    }

    private sealed partial class PixelFormatInfoWrapper
        : IPixelFormatInfo2
    {
        /// <summary>
        /// The inner info's colour context in this factory's colour-context wrapper (null when the
        /// format has none); the inner info keeps its own.
        /// </summary>
        private IColorContext? CreateColorContext()
        {
            IColorContext? innerColorContext = InnerRef.ColorContext;
            return innerColorContext is null ? null : ColorContextWrapper.Create(innerColorContext);
        }
    }

    private sealed partial class BitmapEncoderWrapper
    {
        /// <summary>
        /// The inner encoder's new frame, wrapped like every other frame this factory hands out
        /// (its metadata block readers and writers go through the wrappers).
        /// </summary>
        IBitmapFrameEncode IBitmapEncoder.CreateNewFrame(out IPropertyBag2 encoderOptions)
        {
            using IBitmapFrameEncode frame = InnerRef.CreateNewFrame(out encoderOptions);
            return new BitmapFrameEncodeWrapper(frame, this.ContainerFormat);
        }
    }

    private sealed partial class BitmapFrameEncodeWrapper
    {
        public void SetColorContexts(ReadOnlySpan<IColorContext> colorContexts) => InnerRef.SetColorContexts(colorContexts);
    }
}
