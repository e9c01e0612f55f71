using PaintDotNet.ComponentModel;
using System;
using Windows.UI.Composition.Desktop;
using Windows.UI.Composition;

namespace PaintDotNet.Composition;

// Members as forwarded by CompositorProxies.cs.
public interface ICompositorInterop
    : IObjectRef
{
    ICompositionSurface CreateCompositionSurfaceForSwapChain(IObjectRef swapChain);
}
