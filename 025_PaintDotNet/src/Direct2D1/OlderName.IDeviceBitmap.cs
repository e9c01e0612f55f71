// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// ID2D1Bitmap: a bitmap on a render target's device, as the older PaintDotNet.Direct2D wrappers name it.
global using IDeviceBitmap = PaintDotNet.Direct2D1.IDeviceBitmap;
