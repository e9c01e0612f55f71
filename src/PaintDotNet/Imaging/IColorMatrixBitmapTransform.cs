using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// A bitmap transform that performs a color matrix transformation on a source.
    /// </summary>
    internal interface IColorMatrixBitmapTransform
        : IBitmapSourceTransform
    {
        /// <summary>
        /// Gets the transform matrix, which must be considered read-only.
        /// </summary>
        Matrix4x4Float Matrix { get; }
    }
}
