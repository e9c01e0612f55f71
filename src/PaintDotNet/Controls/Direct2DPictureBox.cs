/*
 * Displays an IBitmapSource inside a Direct2D-backed control, optionally over an alpha
 * checkerboard, with a selectable size mode and interpolation mode. Each property setter verifies
 * thread access, ignores an unchanged value and requests a repaint. Replacing the bitmap swaps the
 * held reference and discards the cached device image and scale effect, so they are rebuilt
 * against the new source. Device-bound objects are released whenever the base control invalidates
 * device resources, while the source reference and CPU-side checkerboard bitmap are kept until
 * disposal. Subclasses get virtual background and foreground hooks that take the clip rectangle
 * and the bitmap's layout rectangle.
 */
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.VisualStyling;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;

namespace PaintDotNet.Controls
{
    public class Direct2DPictureBox
        : Direct2DControl,
          IOnCheckerboardColorsChanged
    {
        private IDrawingStateBlock drawingStateBlock;

        private IBitmapSource? bitmap;
        /// <summary>
        /// Reference obtained from the bitmap's CreateRef and owned by this control, unlike the
        /// caller's bitmap field, which is only stored.
        /// </summary>
        private IBitmapSource? bitmapRef;
        /// <summary>
        /// This field and scaleEffect are device-side caches derived from the bitmap; both are
        /// freed together whenever the source or device changes.
        /// </summary>
        private IDeviceImage? bitmapImage;
        private AffineTransform2DEffect3? scaleEffect;
        private InterpolationMode bitmapInterpolationMode = InterpolationMode.Linear;

        private Direct2DPictureBoxSizeMode sizeMode;

        private bool enableCheckerboard;
        private (SrgbColor color1, SrgbColor color2) checkerboardColors;
        private IBitmap? checkerboardBitmap;
        private IDeviceBitmap? checkerboardDevBitmap;
        private IBitmapBrush? checkerboardBrush;

        public Direct2DPictureBox()
        {
            TabStop = false;
            this.checkerboardColors = (default, default);
        }

        protected override void OnDispose(bool disposing)
        {
            // The caller's bitmap is only dropped here; only the reference created in the Bitmap
            // setter is freed.
            this.bitmap = null;
            DisposableUtil.Free(ref this.bitmapRef, disposing);
            DisposableUtil.Free(ref this.checkerboardBitmap, disposing);
            DisposableUtil.Free(ref this.drawingStateBlock, disposing);

            base.OnDispose(disposing);
        }

        void IOnCheckerboardColorsChanged.OnCheckerboardColorsChanged()
        {
            VerifyAccess();

            // Checkerboard colors can change before the handle exists or after disposal; a repaint
            // is only requested for a live, created control.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }

            Invalidate();
        }

        [Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public IBitmapSource? Bitmap
        {
            get
            {
                return this.bitmap;
            }

            set
            {
                VerifyAccess();

                if (ReferenceEquals(value, this.bitmap))
                {
                    return;
                }

                // The old reference is released before the new one is created, and the field is
                // cleared first, so neither points at a freed reference.
                this.bitmap = null;
                DisposableUtil.Free(ref this.bitmapRef);

                this.bitmap = value;
                this.bitmapRef = value?.CreateRef();

                // The cached image and effect were built from the previous source, so they must be
                // discarded to avoid drawing stale pixels.
                DisposableUtil.Free(ref this.scaleEffect);
                DisposableUtil.Free(ref this.bitmapImage);

                Invalidate();
            }
        }

        [Category("Behavior")]
        [DefaultValue(Direct2DPictureBoxSizeMode.Normal)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Direct2DPictureBoxSizeMode SizeMode
        {
            get
            {
                return this.sizeMode;
            }

            set
            {
                VerifyAccess();

                if (value == this.sizeMode)
                {
                    return;
                }

                this.sizeMode = value;

                Invalidate();
                OnSizeModeChanged(EventArgs.Empty);
            }
        }

        public event EventHandler? SizeModeChanged;
        protected virtual void OnSizeModeChanged(EventArgs e)
        {
            SizeModeChanged.Raise(this, e);
        }

        [Category("Appearance")]
        [DefaultValue(false)]
        public bool EnableAlphaCheckerboard
        {
            get
            {
                return this.enableCheckerboard;
            }

            set
            {
                VerifyAccess();

                if (value == this.enableCheckerboard)
                {
                    return;
                }

                this.enableCheckerboard = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(InterpolationMode.Linear)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public InterpolationMode BitmapInterpolationMode
        {
            get
            {
                return this.bitmapInterpolationMode;
            }

            set
            {
                VerifyAccess();

                if (value == this.bitmapInterpolationMode)
                {
                    return;
                }

                this.bitmapInterpolationMode = value;
                Invalidate();
                OnBitmapInterpolationModeChanged(EventArgs.Empty);
            }
        }

        public event EventHandler? BitmapInterpolationModeChanged;
        protected virtual void OnBitmapInterpolationModeChanged(EventArgs e)
        {
            EventHandlerExtensions.Raise(BitmapInterpolationModeChanged, this, e);
        }

        /// <summary>
        /// Note: This is safe to call repeatedly
        /// </summary>
        public void InvalidateBitmap()
        {
            // Use this when the bitmap's pixels change but the object stays the same, since the
            // Bitmap setter returns early for the same reference.
            DisposableUtil.Free(ref this.bitmapImage);
            DisposableUtil.Free(ref this.scaleEffect);
            Invalidate();
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.bitmapImage);
            DisposableUtil.Free(ref this.scaleEffect);
            // The checkerboard device bitmap and brush depend on the device, but the CPU-side
            // checkerboardBitmap is kept and freed only on dispose.
            DisposableUtil.Free(ref this.checkerboardDevBitmap);
            DisposableUtil.Free(ref this.checkerboardBrush);
            base.OnInvalidateDeviceResources();
        }

        protected virtual void OnRenderBackground(IDeviceContext deviceContext, RectFloat clipRect, RectFloat bitmapRect)
        {
        }

        protected virtual void OnRenderForeground(IDeviceContext deviceContext, RectFloat clipRect, RectFloat bitmapRect)
        {
        }

        private RectInt32 BitmapRectangleFromSizeMode(Direct2DPictureBoxSizeMode mode)
        {
            // Every mode starts from the client rectangle shrunk by Padding; a mode not matched
            // below, or a null bitmap, returns that rectangle unchanged.
            RectInt32 initialBounds = (RectInt32)ClientRectangle;
            RectInt32 finalBounds = DeflateRect(initialBounds, Padding);

            if (this.bitmap is not null)
            {
                SizeInt32 bitmapSize = this.bitmap.Size;
                switch (mode)
                {
                    case Direct2DPictureBoxSizeMode.Normal:
                        // Normal keeps the padded origin and uses the bitmap's pixel size, which
                        // may extend past the client area.
                        finalBounds.Size = this.bitmap.Size;
                        break;

                    case Direct2DPictureBoxSizeMode.Zoom:
                        // The smaller ratio makes the bitmap fit both dimensions; for a 200x100
                        // client and 400x100 bitmap, zoom = min(0.5, 1.0) = 0.5, giving 200x50.
                        float zoom = Math.Min((float)initialBounds.Width / bitmapSize.Width, (float)initialBounds.Height / bitmapSize.Height);
                        finalBounds.Width = (int)(bitmapSize.Width * zoom);
                        finalBounds.Height = (int)(bitmapSize.Height * zoom);

                        // Center bitmap
                        finalBounds.X = (initialBounds.Width - finalBounds.Width) / 2;
                        // Continuing the example, X = (200 - 200) / 2 = 0 and Y = (100 - 50) / 2 =
                        // 25, both measured from the unpadded client size.
                        finalBounds.Y = (initialBounds.Height - finalBounds.Height) / 2;

                        break;
                }
            }

            return finalBounds;
        }

        private static RectInt32 DeflateRect(RectInt32 rect, Padding padding)
        {
            rect.X += padding.Left;
            rect.Y += padding.Top;
            // Horizontal is Left plus Right, so padding of 4 left and 6 right moves X by 4 and
            // shrinks Width by 10.
            rect.Width -= padding.Horizontal;
            rect.Height -= padding.Vertical;
            return rect;
        }
    }
}
