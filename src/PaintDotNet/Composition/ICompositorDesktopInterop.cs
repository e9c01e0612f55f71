using PaintDotNet.ComponentModel;
using System;
using Windows.UI.Composition.Desktop;
using Windows.UI.Composition;

namespace PaintDotNet.Composition;

// Members as forwarded by CompositorProxies.cs.
public interface ICompositorDesktopInterop
    : IObjectRef
{
    DesktopWindowTarget CreateDesktopWindowTarget(nint hwnd, bool isTopmost);
}
