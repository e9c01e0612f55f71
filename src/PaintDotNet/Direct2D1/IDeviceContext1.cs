/*
 * Version-1 device context: adds geometry realizations, which are created from a geometry as
 * filled or stroked and then drawn with a brush.
 */
using PaintDotNet.Geometry;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("d37f57e4-6908-459f-a199-e72f24f79987")]
    [PreferDerivedInterface(typeof(IDeviceContext2))]
    public interface IDeviceContext1
        : IDeviceContext
    {
        /// <summary>
        /// Re-declared with new, so a caller holding IDeviceContext1 reaches this member and one
        /// holding IDeviceContext reaches the base member.
        /// </summary>
        new PrimitiveBlend PrimitiveBlend { get; set; }

        void DrawGeometryRealization(
            IGeometryRealization geometryRealization,
            IBrush brush);
        
        /// <summary>
        /// Flattening tolerance may be null.
        /// </summary>
        IGeometryRealization CreateFilledGeometryRealization(
            IGeometry geometry,
            float? flatteningTolerance = null);

        /// <summary>
        /// Defaults are a stroke width of 1, no stroke style and a null tolerance.
        /// </summary>
        IGeometryRealization CreateStrokedGeometryRealization(
            IGeometry geometry,
            float strokeWidth = 1f,
            IStrokeStyle? strokeStyle = null,
            float? flatteningTolerance = null);
    }
}
