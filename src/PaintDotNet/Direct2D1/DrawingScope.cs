/*
 * Brackets drawing on a device context: the constructor calls BeginDraw and Dispose calls EndDraw
 * once, then clears the field so that a later Dispose, or a default scope, does nothing.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1;

public struct DrawingScope
    : IDisposable
{
    private IDeviceContext renderTarget;

    public DrawingScope(IDeviceContext renderTarget)
    {
        Validate.IsNotNull(renderTarget, nameof(renderTarget));

        this.renderTarget = renderTarget;
        this.renderTarget.BeginDraw();
    }

    public void Dispose()
    {
        if (renderTarget is not null)
        {
            renderTarget.EndDraw();
            renderTarget = null;
        }
    }
}
