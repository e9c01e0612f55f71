// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// The proxy of a device context bound to a window, as the older HwndRenderTargetProxyFactory names it.
global using HwndRenderTargetProxy = PaintDotNet.Direct2D1.Proxies.IHwndDeviceContextProxy;
