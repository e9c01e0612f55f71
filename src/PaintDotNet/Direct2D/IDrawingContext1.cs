using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Linq;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Extends the IDrawingContext interface to include primitive blends and opacity mask filling.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Introduced with Windows 8 (Direct2D 1.1).
    /// </para>
    /// </remarks>
    public interface IDrawingContext1
        : IDrawingContext,
          IDeviceResourceFactory1
    {
        /// <summary>
        /// Gets or sets the primitive blend mode for subsequent draw operations.
        /// </summary>
        /// <remarks>
        /// Destination blends work according to the colors present, but do not take alpha channels
        /// into account. Make sure that your destination data has the alpha populated correctly
        /// according to the blend you are using.
        /// </remarks>
        PrimitiveBlend PrimitiveBlend { get; set; }

        /// <summary>
        /// Copies an opacity mask from the source bitmap to the target, filled with the opacity
        /// mask and brush. The opacity mask may be filled with text or graphics, using sub-pixel
        /// positioning for the former.
        /// </summary>
        /// <param name="opacityMask">The opacity mask bitmap to fill with.</param>
        /// <param name="brush">The brush to fill with.</param>
        /// <param name="srcRect">The source rectangle to copy from.</param>
        /// <param name="dstRect">The destination rectangle to copy to.</param>
        void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null);
    }
}
