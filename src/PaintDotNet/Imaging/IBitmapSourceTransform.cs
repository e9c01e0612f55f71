namespace PaintDotNet.Imaging
{
    /// <summary>
    /// An interface used to signify a bitmap source is a transform of another bitmap source,
    /// and to facilitate inspecting the source.
    /// </summary>
    internal interface IBitmapSourceTransform
        : IBitmapSource
    {
        /// <summary>
        /// The source this transform reads from, so a chain of transforms can be inspected.
        /// </summary>
        IBitmapSource Source { get; }
    }
}
