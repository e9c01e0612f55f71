/*
 * Adds filled and stroked geometry realizations. A null flattening tolerance is the default, and
 * stroking defaults to width 1 with no stroke style.
 */
namespace PaintDotNet.Direct2D
{
    public interface IDeviceResourceFactory2 : IDeviceResourceFactory1
    {
        IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = null);

        IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null, float? flatteningTolerance = null);
    }
}
