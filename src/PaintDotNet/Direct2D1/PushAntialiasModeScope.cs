/*
 * Sets a device context's antialias mode for the scope's lifetime and restores the saved mode on
 * Dispose. When the requested mode already matches, the context is not stored and Dispose does
 * nothing. A second Dispose does nothing either, because the field is cleared.
 */
using System;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

public struct PushAntialiasModeScope
    : IDisposable
{
    private IDeviceContext renderTarget;
    private AntialiasMode oldAAMode;

    internal PushAntialiasModeScope(IDeviceContext renderTarget, AntialiasMode aaMode)
    {
        this.oldAAMode = renderTarget.AntialiasMode;

        if (aaMode != oldAAMode)
        {
            this.renderTarget = renderTarget;
            this.renderTarget.AntialiasMode = aaMode;
        }
        else
        {
            this.renderTarget = null;
        }
    }

    public void Dispose()
    {
        if (renderTarget is not null)
        {
            renderTarget.AntialiasMode = oldAAMode;
            renderTarget = null;
        }
    }
}
