/*
 * Pushes an axis-aligned clip with the given antialias mode in the constructor and pops it on the
 * first Dispose, then clears the field so that later Dispose calls and a default scope pop
 * nothing. Nested scopes must be disposed in reverse order to match the clip stack.
 */
using PaintDotNet.Rendering;
using System;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

public struct PushAxisAlignedClipScope
    : IDisposable
{
    private IDeviceContext renderTarget;

    internal PushAxisAlignedClipScope(IDeviceContext renderTarget, RectFloat clipRect, AntialiasMode aaMode)
    {
        this.renderTarget = renderTarget;
        this.renderTarget.PushAxisAlignedClip(clipRect, aaMode);
    }

    public void Dispose()
    {
        if (renderTarget is not null)
        {
            renderTarget.PopAxisAlignedClip();
            renderTarget = null;
        }
    }
}
