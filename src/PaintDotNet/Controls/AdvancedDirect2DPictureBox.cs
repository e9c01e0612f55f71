/*
 * Shows an ICC-tagged bitmap in a Direct2D-backed control, with an optional checkerboard behind
 * it, a size mode and an interpolation mode. The control keeps the caller's bitmap for comparison
 * and also holds its own reference from CreateRef, which it frees. Device-side objects built from
 * the bitmap (device image, scale effect, checkerboard image and brush) are cached, and they are
 * dropped whenever the bitmap changes or device resources are invalidated. Each property setter
 * checks thread access and acts only on a real change: it invalidates the control and then raises
 * the matching event. BitmapRectangleFromSizeMode turns the size mode and padding into a
 * destination rectangle.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.VisualStyling;

namespace PaintDotNet.Controls;

internal class AdvancedDirect2DPictureBox
    : AdvancedDirect2DControl,
      IOnCheckerboardColorsChanged
{
    public AdvancedDirect2DPictureBox()
    {
        // Keeps the picture box out of the keyboard tab order.
        TabStop = false;
        this.checkerboardColors = default;
    }

    protected override void OnDispose(bool disposing)
    {
        // The caller's bitmap is not owned, so it is only cleared; the owned reference and the
        // other disposables are freed.
        this.bitmap = null;

        DisposableUtil.Free(ref this.bitmapRef, disposing);
        DisposableUtil.Free(ref this.checkerboardBitmap, disposing);
        DisposableUtil.Free(ref this.drawingStateBlock, disposing);

        base.OnDispose(disposing);
    }

    void IOnCheckerboardColorsChanged.OnCheckerboardColorsChanged()
    {
        VerifyAccess();

        // Repaints only when there is a live window handle to invalidate.
        if (IsDisposed || !IsHandleCreated)
        {
            // No-op
        }
        else
        {
            Invalidate();
        }
    }

    public new bool AutoSize
    {
        get => base.AutoSize;
        set => base.AutoSize = value;
    }

    /// <summary>
    /// Freed on dispose, but not on a device reset, unlike the device image and brush fields.
    /// </summary>
    private IDrawingStateBlock? drawingStateBlock;

    private IIccBitmapSource? bitmap;
    /// <summary>
    /// Owned reference made with CreateRef from the assigned bitmap; bitmap and bitmapRef are
    /// always replaced together.
    /// </summary>
    private IIccBitmapSource? bitmapRef;
    private IDeviceImage? bitmapImage;
    private AffineTransform2DEffect3? scaleEffect;

    /// <summary>Gets or sets the bitmap that will be displayed by this
    /// control.</summary>
    [Category("Appearance")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public IIccBitmapSource? Bitmap
    {
        get => this.bitmap;
        set
        {
            VerifyAccess();

            // Assigning the same instance again does nothing, so changed pixels in that bitmap
            // need InvalidateBitmap instead.
            if (!ReferenceEquals(value, this.bitmap))
            {
                // Clears the field before freeing the old reference so it never points at a bitmap
                // whose reference is released.
                this.bitmap = null;
                DisposableUtil.Free(ref this.bitmapRef);

                this.bitmap = value;
                this.bitmapRef = value?.CreateRef();

                // The cached effect and device image were built from the old bitmap and must be
                // rebuilt from the new one.
                DisposableUtil.Free(ref this.scaleEffect);
                DisposableUtil.Free(ref this.bitmapImage);

                Invalidate();
                OnBitmapChanged(EventArgs.Empty);
            }
        }
    }

    public event EventHandler? BitmapChanged;
    protected virtual void OnBitmapChanged(EventArgs e) => this.BitmapChanged.Raise(this, e);

    private Direct2DPictureBoxSizeMode sizeMode;

    /// <summary>
    /// Gets or sets a value indicating how to size and position the bitmap over
    /// the client area of the control. A value of <see
    /// cref="Direct2DPictureBoxSizeMode.Normal"/> causes the bitmap to be
    /// displayed at its actual size, positioned in the top-left corner of the
    /// control. A value of <see cref="Direct2DPictureBoxSizeMode.Zoom"/>
    /// preserves the aspect ratio of the bitmap while sizing it up or down so that
    /// it fits entirely into the client area of the control, and positions it so
    /// that it is centered in the client area.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(Direct2DPictureBoxSizeMode.Normal)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public Direct2DPictureBoxSizeMode SizeMode
    {
        get => this.sizeMode;

        set
        {
            VerifyAccess();

            if (value != this.sizeMode)
            {
                this.sizeMode = value;
                Invalidate();
                OnSizeModeChanged(EventArgs.Empty);
            }
        }
    }

    public event EventHandler? SizeModeChanged;
    protected virtual void OnSizeModeChanged(EventArgs e) => this.SizeModeChanged.Raise(this, e);

    private bool enableCheckerboard;

    /// <summary>
    /// Gets or sets whether to show a checkerboard behind the image.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(false)]
    public bool EnableAlphaCheckerboard
    {
        get => this.enableCheckerboard;

        set
        {
            VerifyAccess();

            if (value != this.enableCheckerboard)
            {
                this.enableCheckerboard = value;
                Invalidate();
            }
        }
    }

    private (ColorBgr32 Color1, ColorBgr32 Color2) checkerboardColors;
    private IIccBitmap? checkerboardBitmap;
    private IDeviceImage? checkerboardImage;
    private IImageBrush? checkerboardBrush;

    private InterpolationMode bitmapInterpolationMode = InterpolationMode.Linear;

    /// <summary>Gets or sets the <see cref="InterpolationMode"/> that is used when rendering the bitmap.</summary>
    /// <value>The <see cref="InterpolationMode"/> that is used when rendering the bitmap.</value>
    [Category("Appearance")]
    [DefaultValue(InterpolationMode.Linear)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public InterpolationMode BitmapInterpolationMode
    {
        get => this.bitmapInterpolationMode;

        set
        {
            VerifyAccess();

            if (value != this.bitmapInterpolationMode)
            {
                this.bitmapInterpolationMode = value;
                Invalidate();
                OnBitmapInterpolationModeChanged(EventArgs.Empty);
            }
        }
    }

    public event EventHandler? BitmapInterpolationModeChanged;
    protected virtual void OnBitmapInterpolationModeChanged(EventArgs e) => this.BitmapInterpolationModeChanged.Raise(this, e);

    /// <summary>
    /// Drops only the cached device image and scale effect so they are rebuilt from the current
    /// bitmap; it does not request a repaint itself.
    /// </summary>
    public void InvalidateBitmap()
    {
        DisposableUtil.Free(ref this.bitmapImage);
        DisposableUtil.Free(ref this.scaleEffect);
    }

    /// <summary>
    /// Frees every device-bound object while keeping the bitmap and checkerboard bitmap, which can
    /// be uploaded again.
    /// </summary>
    protected override void OnInvalidateDeviceResources()
    {
        DisposableUtil.Free(ref this.bitmapImage);
        DisposableUtil.Free(ref this.scaleEffect);
        DisposableUtil.Free(ref this.checkerboardImage);
        DisposableUtil.Free(ref this.checkerboardBrush);

        base.OnInvalidateDeviceResources();
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        if (AutoSize)
        {
            // With no bitmap the control shrinks to 0x0; padding is not added to the bitmap size.
            Size = this.bitmap?.Size ?? new SizeInt32(0, 0);
        }

        base.OnLayout(levent);
    }

    protected virtual void OnRenderBackground(IDeviceContext deviceContext, RectFloat clipRect, RectFloat bitmapRect)
    {
    }

    protected virtual void OnRenderForeground(IDeviceContext deviceContext, RectFloat clipRect, RectFloat bitmapRect)
    {
    }

    /// <summary>
    /// Starts from the client rectangle minus padding; a null bitmap or an unhandled mode returns
    /// that rectangle unchanged.
    /// </summary>
    private RectInt32 BitmapRectangleFromSizeMode(Direct2DPictureBoxSizeMode mode)
    {
        RectInt32 controlRect = ClientRectangle;
        RectInt32 rect = DeflateRect(controlRect, Padding);

        if (this.bitmap is not null)
        {
            SizeInt32 bitmapSize = this.bitmap.Size;

            switch (mode)
            {
                case Direct2DPictureBoxSizeMode.Zoom:
                    // Scale and centering use the full client rectangle, not the padded one. For
                    // example, a 200x100 client and a 400x100 bitmap give scaleH 0.5 and scaleV 1.
                    // The smaller value, 0.5, yields 200x50 at X 0, Y 25.
                    float scaleH = (float)controlRect.Width / bitmapSize.Width;
                    float scaleV = (float)controlRect.Height / bitmapSize.Height;
                    float scale = Math.Min(scaleH, scaleV);
                    rect.Width = (int)(bitmapSize.Width * scale);
                    rect.Height = (int)(bitmapSize.Height * scale);
                    rect.X = (controlRect.Width - rect.Width) / 2;
                    rect.Y = (controlRect.Height - rect.Height) / 2;
                    break;

                case Direct2DPictureBoxSizeMode.Normal:
                    // Keeps the padded top-left corner and uses the bitmap's actual pixel size,
                    // which may overflow the client area.
                    rect.Size = this.bitmap.Size;
                    break;
            }
        }

        return rect;
    }

    /// <summary>
    /// Padding of 5 on every side turns 0,0,100x100 into 5,5,90x90; padding larger than the
    /// rectangle gives a negative size.
    /// </summary>
    private static RectInt32 DeflateRect(RectInt32 rect, Padding padding)
    {
        rect.X += padding.Left;
        rect.Y += padding.Top;
        rect.Width -= padding.Horizontal;
        rect.Height -= padding.Vertical;

        return rect;
    }
}
