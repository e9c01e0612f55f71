using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// Property bag keys for the JPEG XR encoder; each key name is its property name.
/// </summary>
public static class JpegXREncoderOptions
{
    /// <summary>
    /// Gets a value that specifies how to truncate alpha channel data.
    /// </summary>
    public static PropertyBagKey<JpegXRAlphaDataDiscardOption> AlphaDataDiscard { get; } =
        PropertyBagKey.Create<JpegXRAlphaDataDiscardOption, byte, EnumToByteStructConverter<JpegXRAlphaDataDiscardOption>>(nameof(AlphaDataDiscard));

    /// <summary>
    /// Gets a value that specifies the encoding quality of an alpha channel. Valid values are 1 through 255, where
    /// 255 is the highest quality.
    /// </summary>
    public static PropertyBagKey<byte> AlphaQuality { get; } =
        PropertyBagKey.Create<byte>(nameof(AlphaQuality));

    /// <summary>
    /// Gets a value that specifies how to transform the bitmap before encoding occurs.
    /// </summary>
    public static PropertyBagKey<BitmapTransformOptions> BitmapTransform { get; } =
        PropertyBagKey.Create<BitmapTransformOptions, byte, EnumToByteStructConverter<BitmapTransformOptions>>(nameof(BitmapTransform));

    /// <summary>
    /// Gets a value that enables transcoding in the compressed domain.
    /// </summary>
    public static PropertyBagKey<bool> CompressedDomainTranscode { get; } =
        PropertyBagKey.Create<bool>(nameof(CompressedDomainTranscode));

    /// <summary>
    /// Gets a value that specifies the ordering of the low frequency values.
    /// </summary>
    /// <remarks>
    /// When <see langword="false"/> the low frequency values are ordered by quantization error.
    /// </remarks>
    public static PropertyBagKey<bool> FrequencyOrder { get; } =
        PropertyBagKey.Create<bool>(nameof(FrequencyOrder));

    /// <summary>
    /// Gets a value that specifies the number of horizontal tile slices in a JPEG XR image.
    /// </summary>
    public static PropertyBagKey<ushort> HorizontalTileSlices { get; } =
        PropertyBagKey.Create<ushort>(nameof(HorizontalTileSlices));

    /// <summary>
    /// Gets a value that specifies whether to disable overlapped transform.
    /// </summary>
    public static PropertyBagKey<bool> IgnoreOverlap { get; } =
        PropertyBagKey.Create<bool>(nameof(IgnoreOverlap));

    /// <summary>
    /// Gets a value that specifies how to truncate image data.
    /// </summary>
    public static PropertyBagKey<JpegXRImageDataDiscardOption> ImageDataDiscard { get; } =
        PropertyBagKey.Create<JpegXRImageDataDiscardOption, byte, EnumToByteStructConverter<JpegXRImageDataDiscardOption>>(nameof(ImageDataDiscard));

    /// <summary>
    /// Gets a value that specifies the encoding quality of an image. Valid values are 0.0 through
    /// 1.0, where 1.0 is the highest quality.
    /// </summary>
    public static PropertyBagKey<float> ImageQuality { get; } =
        PropertyBagKey.Create<float>(nameof(ImageQuality));

    /// <summary>
    /// Gets a value that specifies whether an the alpha channel data is written by
    /// macroblock (<see langword="true"/>) or written in a separate pass
    /// (<see langword="false"/>).
    /// </summary>
    /// <remarks>
    /// This is only applicable to an image with Alpha channel and does not affect DC frequency mode.
    /// </remarks>
    public static PropertyBagKey<bool> InterleavedAlpha { get; } =
        PropertyBagKey.Create<bool>(nameof(InterleavedAlpha));

    /// <summary>
    /// Selects lossless encoding of the image.
    /// </summary>
    public static PropertyBagKey<bool> Lossless { get; } =
        PropertyBagKey.Create<bool>(nameof(Lossless));

    /// <summary>
    /// Selects progressive encoding of the image.
    /// </summary>
    public static PropertyBagKey<bool> ProgressiveMode { get; } =
        PropertyBagKey.Create<bool>(nameof(ProgressiveMode));

    /// <summary>
    /// Selects writing the encoded stream only.
    /// </summary>
    public static PropertyBagKey<bool> StreamOnly { get; } =
        PropertyBagKey.Create<bool>(nameof(StreamOnly));

    /// <summary>
    /// Selects whether the keys in CodecOptions are used.
    /// </summary>
    public static PropertyBagKey<bool> UseCodecOptions { get; } =
        PropertyBagKey.Create<bool>(nameof(UseCodecOptions));

    /// <summary>
    /// Gets a value that specifies the number of vertical tile slices in a JPEG XR image.
    /// </summary>
    public static PropertyBagKey<ushort> VerticalTileSlices { get; } =
        PropertyBagKey.Create<ushort>(nameof(VerticalTileSlices));

    /// <summary>
    /// Nested keys that share their names with nothing in the outer class, so Quality here does not
    /// clash with ImageQuality.
    /// </summary>
    public static class CodecOptions
    {
        public static PropertyBagKey<JpegXROverlapProcessingOption> Overlap { get; } =
            PropertyBagKey.Create<JpegXROverlapProcessingOption, byte, EnumToByteStructConverter<JpegXROverlapProcessingOption>>(nameof(Overlap));

        /// <summary>
        /// A byte-valued quality, unlike the float ImageQuality above.
        /// </summary>
        public static PropertyBagKey<byte> Quality { get; } =
            PropertyBagKey.Create<byte>(nameof(Quality));

        public static PropertyBagKey<JpegXRChromaSubsamplingOption> Subsampling { get; } =
            PropertyBagKey.Create<JpegXRChromaSubsamplingOption, byte, EnumToByteStructConverter<JpegXRChromaSubsamplingOption>>(nameof(Subsampling));
    }
}
