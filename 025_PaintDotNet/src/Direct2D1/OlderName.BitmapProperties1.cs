// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// D2D1_BITMAP_PROPERTIES1: pixel format, DPI, bitmap options and colour context. Part 003's
// BitmapProperties carries all four.
global using BitmapProperties1 = PaintDotNet.Direct2D1.BitmapProperties;
