global using IBitmapBrush1 = PaintDotNet.Direct2D1.IBitmapBrush; // ID2D1BitmapBrush1: the newer IBitmapBrush has the version-1 interpolation mode
