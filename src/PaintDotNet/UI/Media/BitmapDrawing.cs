using System.Windows;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Draws a bitmap.
    /// </summary>
    internal sealed class BitmapDrawing
        : Drawing
    {
        /// <summary>
        /// Defines the <see cref="Bitmap"/> property.
        /// </summary>
        public static readonly DependencyProperty BitmapProperty =
            DependencyProperty.Register(nameof(Bitmap), typeof(DeviceBitmap), typeof(BitmapDrawing), new PropertyMetadata());

        /// <summary>
        /// Internal constructor for the .NET Freezable system (framework use only).
        /// </summary>
        public BitmapDrawing()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapDrawing"/> class.
        /// </summary>
        /// <param name="bitmap">The bitmap to draw.</param>
        public BitmapDrawing(DeviceBitmap bitmap)
        {
            this.Bitmap = bitmap;
        }

        /// <inheritdoc/>
        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning needs an empty instance of the same type; the framework copies
            // property values such as Bitmap into it afterwards.
            return new BitmapDrawing();
        }

        /// <summary>
        /// Gets or sets the bitmap to render.
        /// </summary>
        public DeviceBitmap? Bitmap
        {
            get => (DeviceBitmap?)GetValue(BitmapProperty);
            set => SetValue(BitmapProperty, value);
        }

#pragma warning disable IDE0060 // Remove unused parameter
        /// <inheritdoc/>
        protected override Geometry CreateClip()
        {
            // The clip matches the area OnRender paints: the bitmap's own size placed at the
            // origin.
            DeviceBitmap? bitmap = this.Bitmap;

            if (bitmap is null)
            {
                // With no bitmap, the clip is an empty rectangle, matching OnRender drawing
                // nothing.
                return new RectangleGeometry(RectDouble.Zero);
            }
            else
            {
                return new RectangleGeometry(new RectDouble(Point2Double.Zero, bitmap.Size));
            }
        }
#pragma warning restore IDE0060 // Remove unused parameter

        /// <summary>
        /// Called when the content should be rendered.
        /// </summary>
        /// <param name="dc">The <see cref="IDrawingContext"/> to use for rendering.</param>
        protected override void OnRender(IDrawingContext dc)
        {
            DeviceBitmap? bitmapOrNull = this.Bitmap;
            if (bitmapOrNull is null)
            {
                return;
            }

            SizeDouble size = bitmapOrNull.Size;
            RectDouble rect = new RectDouble(Point2Double.Zero, size);
            // Destination size equals the bitmap size, so pixels map 1:1; nearest-neighbor keeps
            // pixels hard-edged under any scaling transform instead of blending them.
            dc.DrawBitmap(bitmapOrNull, rect, interpolationMode: InterpolationMode.NearestNeighbor);
        }
    }
}
