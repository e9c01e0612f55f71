/*
 * Sets a device context's primitive blend for the scope's lifetime and restores the saved blend on
 * the first Dispose.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1;

public struct PushPrimitiveBlendScope
    : IDisposable
{
    private IDeviceContext deviceContext;
    private PrimitiveBlend oldBlend;

    public PushPrimitiveBlendScope(IDeviceContext deviceContext, PrimitiveBlend newBlend)
    {
        // The old blend is read first. If the new blend equals it, the context is not stored, so
        // nothing is set and Dispose does nothing.
        oldBlend = deviceContext.PrimitiveBlend;

        if (newBlend != oldBlend)
        {
            this.deviceContext = deviceContext;
            this.deviceContext.PrimitiveBlend = newBlend;
        }
        else
        {
            this.deviceContext = null;
        }
    }

    public void Dispose()
    {
        if (deviceContext is not null)
        {
            deviceContext.PrimitiveBlend = oldBlend;
            deviceContext = null;
        }
    }
}
