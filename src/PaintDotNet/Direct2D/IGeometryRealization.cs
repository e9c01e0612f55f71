using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A geometry tessellated ahead of time for one device (ID2D1GeometryRealization), drawn with
    /// <see cref="IDrawingContext2.DrawGeometryRealization"/>. Its proxy forwards only the factory.
    /// </summary>
    [NativeInterfaceID("a16907d7-bc02-4801-99e8-8cf7f485f774")]
    public interface IGeometryRealization
        : IDeviceResource
    {
    }
}
