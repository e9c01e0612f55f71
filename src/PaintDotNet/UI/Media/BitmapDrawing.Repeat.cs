using System.Windows;
using System.Windows.Media;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media
{
#pragma warning disable IDE0251 // Make member 'readonly'
#pragma warning disable IDE0270 // Use coalesce expression
    /// <summary>
    /// Represents a <see cref="Drawing"/> operation that draws a device bitmap.
    /// </summary>
    sealed class BitmapDrawing
        : Drawing
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="BitmapDrawing"/>.
        /// </summary>
        public BitmapDrawing()
        {
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="BitmapDrawing"/> that draws the specified
        /// <see cref="DeviceBitmap"/>.
        /// </summary>
        public BitmapDrawing(DeviceBitmap bitmap)
        {
            this.Bitmap = bitmap;
        }

        /// <inheritdoc/>
        protected override Freezable CreateInstanceCore()
        {
            // Returns a blank instance of the concrete type. No property values are set here.
            return new BitmapDrawing();
        }

        /// <summary>
        /// The clip covers the bitmap at 1:1 from the origin. For example, a 640×480 bitmap gives
        /// the rect (0,0)-(640,480). With no bitmap, the clip is an empty rect.
        /// </summary>
        protected override Geometry CreateClip()
        {
            DeviceBitmap? bitmap = this.Bitmap;

            if (bitmap is null)
            {
                return new RectangleGeometry(RectDouble.Zero);
            }
            else
            {
                return new RectangleGeometry(new RectDouble(Point2Double.Zero, bitmap.Size));
            }
        }

        /// <inheritdoc/>
        protected override void OnRender(IDrawingContext dc)
        {
            DeviceBitmap? bitmap = this.Bitmap;

            if (bitmap is null)
            {
                return;
            }

            SizeDouble bitmapSize = bitmap.Size;
            RectDouble bitmapRect = new RectDouble(Point2Double.Zero, bitmapSize);

            // Source and destination are the same rect, so the bitmap is drawn at its own size
            // with full opacity.
            dc.DrawBitmap(
                bitmap,
                destinationRectangle: bitmapRect,
                opacity: 1.0,
                interpolationMode: Direct2D1.InterpolationMode.Linear,
                sourceRectangle: bitmapRect,
                widthInterpolationMatrix: null);
        }

        /// <summary>
        /// The default is null, so an instance made with the parameterless constructor draws
        /// nothing until Bitmap is set.
        /// </summary>
        public static readonly DependencyProperty BitmapProperty =
            DependencyProperty.Register(nameof(Bitmap), typeof(DeviceBitmap), typeof(BitmapDrawing), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the bitmap that is drawn by this visual.
        /// </summary>
        public DeviceBitmap? Bitmap
        {
            get => (DeviceBitmap?)this.GetValue(BitmapProperty);
            set => this.SetValue(BitmapProperty, value);
        }
    }
}
