using PaintDotNet.Direct2D1;

namespace PaintDotNet.Imaging;

/// <summary>
/// How an image encoder renders a Direct2D image into a frame: the pixel format and DPI of the
/// frame, and the rectangle of the image (in device-independent pixels, from <see cref="Left"/> and
/// <see cref="Top"/>) that gives <see cref="PixelWidth"/> by <see cref="PixelHeight"/> pixels.
/// Fields follow the native WICImageParameters in order and size, as the encoder passes a pointer to
/// this struct as a pointer to the native one.
/// </summary>
public struct ImageParameters
{
    private DevicePixelFormat pixelFormat;
    private float dpiX;
    private float dpiY;
    private float top;
    private float left;
    private int pixelWidth;
    private int pixelHeight;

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

    public float Top
    {
        readonly get => this.top;
        set => this.top = value;
    }

    public float Left
    {
        readonly get => this.left;
        set => this.left = value;
    }

    public int PixelWidth
    {
        readonly get => this.pixelWidth;
        set => this.pixelWidth = value;
    }

    public int PixelHeight
    {
        readonly get => this.pixelHeight;
        set => this.pixelHeight = value;
    }

    public ImageParameters(DevicePixelFormat pixelFormat, float dpiX, float dpiY, float left, float top, int pixelWidth, int pixelHeight)
    {
        this.pixelFormat = pixelFormat;
        this.dpiX = dpiX;
        this.dpiY = dpiY;
        this.top = top;
        this.left = left;
        this.pixelWidth = pixelWidth;
        this.pixelHeight = pixelHeight;
    }
}
