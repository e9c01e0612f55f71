global using HwndRenderTargetProxy = PaintDotNet.Direct2D1.Proxies.IHwndDeviceContextProxy; // The proxy of a device context bound to a window, as the older HwndRenderTargetProxyFactory names it
