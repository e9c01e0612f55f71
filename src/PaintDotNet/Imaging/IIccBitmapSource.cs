#nullable enable


namespace PaintDotNet.Imaging
{
    internal interface IIccBitmapSource
        : IBitmapSource
    {
        /// <summary>
        /// Gets the color context.
        /// </summary>
        IColorContext ColorContext { get; }

        /// <summary>
        /// The colour profile behind ColorContext.
        /// </summary>
        IColorProfile ColorProfile { get; }
    }
}
