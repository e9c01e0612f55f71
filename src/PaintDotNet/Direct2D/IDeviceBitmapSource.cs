namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes a bitmap on the drawing context's device: its CreateResource makes an <see cref="IDeviceBitmap"/>, which a drawing context
    /// looks up in its resource cache before creating it again.
    /// </summary>
    public interface IDeviceBitmapSource
        : IDirect2DResourceSource
    {
    }
}
