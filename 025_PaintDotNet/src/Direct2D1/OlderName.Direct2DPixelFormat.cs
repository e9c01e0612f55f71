// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// D2D1_PIXEL_FORMAT: a DXGI format and an alpha mode; the newer generation calls it DevicePixelFormat.
global using Direct2DPixelFormat = PaintDotNet.Direct2D1.DevicePixelFormat;
