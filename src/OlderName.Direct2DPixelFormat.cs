global using Direct2DPixelFormat = PaintDotNet.Direct2D1.DevicePixelFormat; // D2D1_PIXEL_FORMAT: a DXGI format and an alpha mode; the newer generation calls it DevicePixelFormat
