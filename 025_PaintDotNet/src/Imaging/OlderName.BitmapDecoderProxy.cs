// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// The proxy that forwards every IBitmapDecoder member; the newer generation calls it IBitmapDecoderProxy.
global using BitmapDecoderProxy = PaintDotNet.Imaging.Proxies.IBitmapDecoderProxy;
