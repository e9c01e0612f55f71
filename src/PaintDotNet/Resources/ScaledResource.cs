namespace PaintDotNet.Resources;

/// <summary>
/// A resource (an image, a list of frames) with the UI scale it was made for, so that it can be
/// drawn at the size it should have at the current scale (UIScaleFactor.RescalePixels).
/// </summary>
public sealed class ScaledResource<T>
    where T : class
{
    public ScaledResource(T? resource, UIScaleFactor scaleFactor)
    {
        ArgumentNullException.ThrowIfNull(scaleFactor);
        this.Resource = resource;
        this.ScaleFactor = scaleFactor;
    }

    public T? Resource { get; }

    public UIScaleFactor ScaleFactor { get; }
}
