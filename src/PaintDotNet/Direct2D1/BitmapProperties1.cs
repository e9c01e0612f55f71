using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The properties of a device bitmap as the older generation's device context takes them
    /// (D2D1_BITMAP_PROPERTIES1): pixel format, DPI, bitmap options and colour context. It is a
    /// type of its own beside BitmapProperties so that the older proxies, which forward both the
    /// render-target and the device-context overloads, can declare the two side by side.
    /// </summary>
    public struct BitmapProperties1
    {
        private DevicePixelFormat pixelFormat;
        public DevicePixelFormat PixelFormat
        {
            readonly get => this.pixelFormat;
            set => this.pixelFormat = value;
        }

        private float dpiX;
        public float DpiX
        {
            readonly get => this.dpiX;
            set => this.dpiX = value;
        }

        private float dpiY;
        public float DpiY
        {
            readonly get => this.dpiY;
            set => this.dpiY = value;
        }

        private BitmapOptions bitmapOptions;
        public BitmapOptions BitmapOptions
        {
            readonly get => this.bitmapOptions;
            set => this.bitmapOptions = value;
        }

        private IDeviceColorContext? colorContext;
        public IDeviceColorContext? ColorContext
        {
            readonly get => this.colorContext;
            set => this.colorContext = value;
        }

        /// <summary>
        /// A DPI of 96 maps one device-independent unit to one pixel.
        /// </summary>
        public BitmapProperties1(
            DevicePixelFormat pixelFormat,
            float dpiX = BitmapProperties.DefaultDpiX,
            float dpiY = BitmapProperties.DefaultDpiY,
            BitmapOptions bitmapOptions = BitmapOptions.None,
            IDeviceColorContext? colorContext = null)
        {
            this.pixelFormat = pixelFormat;
            this.dpiX = dpiX;
            this.dpiY = dpiY;
            this.bitmapOptions = bitmapOptions;
            this.colorContext = colorContext;
        }

        /// <summary>
        /// BitmapProperties carries the same four fields, so the newer device context's overloads
        /// take these properties unchanged.
        /// </summary>
        public static implicit operator BitmapProperties(in BitmapProperties1 properties)
            => new BitmapProperties(
                properties.pixelFormat,
                properties.dpiX,
                properties.dpiY,
                properties.bitmapOptions,
                properties.colorContext);
    }
}
