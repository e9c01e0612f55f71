/*
 * Applies a new transform to a device context for the scope's lifetime and restores the saved
 * transform on Dispose.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1;

public struct PushTransformScope
    : IDisposable
{
    private IDeviceContext renderTarget;
    private Rendering.Matrix3x2Float oldTx;

    internal PushTransformScope(IDeviceContext renderTarget, Rendering.Matrix3x2Float newTx)
    {
        this.renderTarget = renderTarget;
        this.oldTx = this.renderTarget.Transform;

        // An equal transform leaves the context untouched and clears the field, so Dispose
        // restores nothing.
        if (newTx != oldTx)
        {
            this.renderTarget.Transform = newTx;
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
            renderTarget.Transform = oldTx;
            renderTarget = null;
        }
    }
}
