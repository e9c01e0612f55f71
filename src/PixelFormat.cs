global using PixelFormat = PaintDotNet.Windows.PixelFormat2;
