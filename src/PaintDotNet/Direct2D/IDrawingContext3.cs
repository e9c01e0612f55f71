namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// The drawing context that goes with IDeviceResourceFactory3, as IDrawingContext2 goes with
    /// IDeviceResourceFactory2. DrawingContext3Proxy forwards the members of IDrawingContext2 and
    /// no others.
    /// </summary>
    public interface IDrawingContext3
        : IDrawingContext2,
          IDeviceResourceFactory3
    {
    }
}
