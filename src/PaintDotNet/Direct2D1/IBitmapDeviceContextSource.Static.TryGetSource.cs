namespace PaintDotNet.Direct2D1
{
    internal static partial class BitmapDeviceContextSource
    {
        /// <summary>
        /// The older name (DrawingHelpers uses it) for <see cref="TryGetSourceRaw"/>: the
        /// source attached to the device context, if any.
        /// </summary>
        public static IBitmapDeviceContextSourceRaw? TryGetSource(IDeviceContext deviceContext)
        {
            return TryGetSourceRaw(deviceContext);
        }
    }
}
