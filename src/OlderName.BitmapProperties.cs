global using BitmapProperties = PaintDotNet.Direct2D1.BitmapProperties; // D2D1_BITMAP_PROPERTIES: the older PaintDotNet.Direct2D wrappers name it without a using of the newer namespace
