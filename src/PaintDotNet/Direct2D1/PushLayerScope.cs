using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Pushes a layer onto a device context and pops it when disposed
/// (DeviceContextExtensions.UseLayer). A default scope does nothing.
/// </summary>
public struct PushLayerScope
    : IDisposable
{
    private IDeviceContext? deviceContext;

    internal PushLayerScope(IDeviceContext deviceContext, in LayerParameters layerParameters, IDeviceLayer? layer)
    {
        Validate.IsNotNull(deviceContext, nameof(deviceContext));

        deviceContext.PushLayer(in layerParameters, layer);
        this.deviceContext = deviceContext;
    }

    public void Dispose()
    {
        if (this.deviceContext is not null)
        {
            this.deviceContext.PopLayer();
            this.deviceContext = null;
        }
    }
}
