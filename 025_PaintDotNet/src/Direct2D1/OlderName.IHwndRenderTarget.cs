global using IHwndRenderTarget = PaintDotNet.Direct2D1.IHwndDeviceContext; // A device context bound to a window, as the older HwndRenderTargetProxyFactory names it
