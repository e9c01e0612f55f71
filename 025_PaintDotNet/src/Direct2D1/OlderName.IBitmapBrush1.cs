// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// ID2D1BitmapBrush1: part 003's IBitmapBrush has the version-1 interpolation mode.
global using IBitmapBrush1 = PaintDotNet.Direct2D1.IBitmapBrush;
