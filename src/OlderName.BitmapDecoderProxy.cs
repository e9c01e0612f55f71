global using BitmapDecoderProxy = PaintDotNet.Imaging.Proxies.IBitmapDecoderProxy; // The proxy that forwards every IBitmapDecoder member; the newer generation calls it IBitmapDecoderProxy
