using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Sets the precision of a device context's effect intermediates and, when disposed, puts back
/// the one it had before (DeviceContextExtensions.UseEffectBufferPrecision).
/// </summary>
public struct PushEffectBufferPrecisionScope
    : IDisposable
{
    private IDeviceContext? deviceContext;
    private readonly BufferPrecision oldBufferPrecision;

    internal PushEffectBufferPrecisionScope(IDeviceContext deviceContext, BufferPrecision bufferPrecision)
    {
        this.deviceContext = deviceContext;
        this.oldBufferPrecision = deviceContext.EffectBufferPrecision;
        deviceContext.EffectBufferPrecision = bufferPrecision;
    }

    public void Dispose()
    {
        if (this.deviceContext is not null)
        {
            this.deviceContext.EffectBufferPrecision = this.oldBufferPrecision;
            this.deviceContext = null;
        }
    }
}
