using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Extends <see cref="IDrawingContext1"/> to add drawing of pre-computed geometry
    /// realizations.
    /// </summary>
    public interface IDrawingContext2
        : IDrawingContext1,
          IDeviceResourceFactory2
    {
        /// <summary>
        /// Draws a pre-computed <see cref="IGeometryRealization"/> using the specified
        /// <see cref="IBrush" />.
        /// </summary>
        /// <param name="geometryRealization">The pre-computed geometry.</param>
        /// <param name="brush">The brush to use.</param>
        void DrawGeometryRealization(
            IGeometryRealization geometryRealization,
            IBrush brush);
    }
}
