using PaintDotNet.DirectWrite;
using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Sets a device context's text rendering parameters and, when disposed, puts back the ones it
/// had before (DeviceContextExtensions.UseTextRenderingParameters).
/// </summary>
public struct PushTextRenderingParametersScope
    : IDisposable
{
    private IDeviceContext? deviceContext;
    private ITextRenderingParameters? oldParameters;

    internal PushTextRenderingParametersScope(IDeviceContext deviceContext, ITextRenderingParameters parameters)
    {
        this.deviceContext = deviceContext;
        this.oldParameters = deviceContext.GetTextRenderingParameters();
        deviceContext.SetTextRenderingParameters(parameters);
    }

    public void Dispose()
    {
        if (this.deviceContext is not null)
        {
            if (this.oldParameters is not null)
            {
                this.deviceContext.SetTextRenderingParameters(this.oldParameters);
                DisposableUtil.Free(ref this.oldParameters);
            }

            this.deviceContext = null;
        }
    }
}
