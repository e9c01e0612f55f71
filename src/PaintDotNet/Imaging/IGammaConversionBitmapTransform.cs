#nullable enable

using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// A bitmap transform that performs a gamma conversion.
    /// </summary>
    internal interface IGammaConversionBitmapTransform
        : IBitmapSourceTransform,
          IIccBitmapSource
    {
        /// <summary>
        /// Gets the target color profile.
        /// </summary>
        IColorProfile ColorProfile { get; }

        /// <summary>
        /// Gets the source color profile.
        /// </summary>
        IColorProfile SourceColorProfile { get; }

        /// <summary>
        /// Gets a boolean value indicating whether or not to swizzle the input RGB values into BGR when applying
        /// the transformation.
        /// </summary>
        bool SwizzleInputRgbToBgr { get; }

        /// <summary>
        /// Gets a boolean value indicating whether or not to swizzle the output BGR values into RGB when writing
        /// the transformed values.
        /// </summary>
        bool SwizzleOutputBgrToRgb { get; }
    }
}
