/*
 * Extends ICompositionDevice2 for window use: it creates a composition target bound to an HWND,
 * and a surface built from an HWND that comes back only as an IObjectRef.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionDesktopDevice>]
    internal interface ICompositionDesktopDevice
        : ICompositionDevice2
    {
        ICompositionTarget CreateTargetForHwnd(nint hwnd, bool topmost);

        IObjectRef CreateSurfaceFromHwnd(nint hwnd);
    }
}
