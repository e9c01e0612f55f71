/*
 * Switches a device context's target to a new image and restores the old target on Dispose. The
 * reference returned by GetTarget is held until Dispose, which sets it back on the context and
 * then frees it. The new target is never freed here.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1;

public struct PushTargetScope
    : IDisposable
{
    private IDeviceContext deviceContext;
    private IDeviceImage oldTarget;

    public PushTargetScope(IDeviceContext deviceContext, IDeviceImage newTarget)
    {
        Validate.Begin()
            .IsNotNull(deviceContext, nameof(deviceContext))
            .IsNotNull(newTarget, nameof(newTarget))
            .Check();

        this.deviceContext = deviceContext;
        this.oldTarget = this.deviceContext.GetTarget();
        this.deviceContext.SetTarget(newTarget);
    }

    public void Dispose()
    {
        if (deviceContext is not null)
        {
            deviceContext.SetTarget(oldTarget);
            // Freed only after SetTarget has handed it back to the context; clearing deviceContext
            // stops a second restore.
            DisposableUtil.Free(ref oldTarget);
            deviceContext = null;
        }
    }
}
