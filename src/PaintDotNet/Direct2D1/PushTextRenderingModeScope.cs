using PaintDotNet.DirectWrite;
using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Sets a device context's text rendering mode, keeping its other text rendering parameters, and
/// puts the earlier parameters back when disposed (DeviceContextExtensions.UseTextRenderingMode).
/// If the current parameters already use the mode, nothing changes. If the context had none, the
/// new ones start from the system defaults and stay in place after Dispose.
/// </summary>
public struct PushTextRenderingModeScope
    : IDisposable
{
    private IDeviceContext? deviceContext;
    private ITextRenderingParameters? oldParameters;

    internal PushTextRenderingModeScope(IDeviceContext deviceContext, TextRenderingMode renderingMode)
    {
        ITextRenderingParameters? oldParameters = deviceContext.GetTextRenderingParameters();

        if (oldParameters is not null && oldParameters.RenderingMode == renderingMode)
        {
            this.deviceContext = null;
            this.oldParameters = null;
            DisposableUtil.Free(ref oldParameters);
        }
        else
        {
            this.deviceContext = deviceContext;
            this.oldParameters = oldParameters;

            TextRenderingParametersCache cache = TextRenderingParametersCache.Instance;
            TextRenderingParameters props = oldParameters is null
                ? cache.GetDefaultValue()
                : new TextRenderingParameters(oldParameters);
            props.RenderingMode = renderingMode;

            // The cache keeps the object; the device context takes its own reference.
            deviceContext.SetTextRenderingParameters(cache.GetNoAddRef(in props));
        }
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
