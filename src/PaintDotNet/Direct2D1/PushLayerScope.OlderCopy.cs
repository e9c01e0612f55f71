/*
 * Pushes a layer in the constructor and pops it once on Dispose. One constructor takes a render
 * target with LayerParameters, the other a device context with LayerParameters1. Both store the
 * target in the same IRenderTarget field, which is possible because a device context is accepted
 * as an IRenderTarget, so PopLayer needs no type check.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1;

public struct PushLayerScope
    : IDisposable
{
    // Either IRenderTarget or IDeviceContext
    private IRenderTarget renderTarget;

    internal PushLayerScope(IRenderTarget renderTarget, ILayer layer, LayerParameters layerParams)
    {
        Validate.IsNotNull(renderTarget, nameof(renderTarget));

        this.renderTarget = renderTarget;
        this.renderTarget.PushLayer(layer, layerParams);
    }

    internal PushLayerScope(IDeviceContext deviceContext, ILayer layer, LayerParameters1 layerParams)
    {
        Validate.IsNotNull(deviceContext, nameof(deviceContext));

        this.renderTarget = deviceContext;
        deviceContext.PushLayer(layer, layerParams);
    }

    public void Dispose()
    {
        if (renderTarget is not null)
        {
            renderTarget.PopLayer();
            renderTarget = null;
        }
    }
}
