/*
 * Sets a device context's text antialias mode for the scope's lifetime and restores the saved mode
 * on Dispose. An unchanged mode stores no context, so Dispose does nothing, and clearing the field
 * makes repeated Dispose calls harmless.
 */
using System;

namespace PaintDotNet.Direct2D1;

public struct PushTextAntialiasModeScope
    : IDisposable
{
    private IDeviceContext renderTarget;
    private TextAntialiasMode oldTextAAMode;

    internal PushTextAntialiasModeScope(IDeviceContext renderTarget, TextAntialiasMode textAAMode)
    {
        oldTextAAMode = renderTarget.TextAntialiasMode;
        
        if (textAAMode != oldTextAAMode)
        {
            this.renderTarget = renderTarget;
            this.renderTarget.TextAntialiasMode = textAAMode;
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
            renderTarget.TextAntialiasMode = oldTextAAMode;
            renderTarget = null;
        }
    }
}
