using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The pixel format and DPI of a bitmap that shares the memory of another one (CreateSharedBitmap).
/// Fields follow the native D2D1_BITMAP_PROPERTIES in order and size, as the wrappers pass a pointer
/// to this struct as a pointer to the native one.
/// </summary>
public struct SharedBitmapProperties
{
    private DevicePixelFormat pixelFormat;
    private float dpiX;
    private float dpiY;

    public DevicePixelFormat PixelFormat
    {
        readonly get => this.pixelFormat;
        set => this.pixelFormat = value;
    }

    public float DpiX
    {
        readonly get => this.dpiX;
        set => this.dpiX = value;
    }

    public float DpiY
    {
        readonly get => this.dpiY;
        set => this.dpiY = value;
    }

    public Vector2Float Dpi
    {
        readonly get => new Vector2Float(this.dpiX, this.dpiY);
        set
        {
            this.dpiX = value.x;
            this.dpiY = value.y;
        }
    }

    /// <summary>
    /// A DPI of 0 on both axes makes Direct2D use the DPI of the device context.
    /// </summary>
    public SharedBitmapProperties(DevicePixelFormat pixelFormat, float dpiX = 0, float dpiY = 0)
    {
        this.pixelFormat = pixelFormat;
        this.dpiX = dpiX;
        this.dpiY = dpiY;
    }
}
