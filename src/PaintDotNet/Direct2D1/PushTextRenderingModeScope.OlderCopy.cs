/*
 * Changes only the text rendering mode of a render target, keeping its other text rendering
 * settings, and restores the earlier parameters on Dispose.
 */
using PaintDotNet.DirectWrite;
using System;

namespace PaintDotNet.Direct2D1;

public struct PushTextRenderingModeScope
    : IDisposable
{
    private IRenderTarget renderTarget;
    private ITextRenderingParams oldTextRenderingParams;

    internal PushTextRenderingModeScope(IRenderTarget renderTarget, TextRenderingMode renderingMode)
    {
        var oldTextRenderingParams = renderTarget.GetTextRenderingParams();

        // The mode already matches, so the reference from GetTextRenderingParams is released at
        // once and the scope does nothing on Dispose.
        if (oldTextRenderingParams is not null
            && renderingMode == oldTextRenderingParams.RenderingMode)
        {
            this.renderTarget = null;
            this.oldTextRenderingParams = null;
            DisposableUtil.Free(ref oldTextRenderingParams);
        }
        else
        {
            this.renderTarget = renderTarget;
            this.oldTextRenderingParams = oldTextRenderingParams;

            TextRenderingProperties props;

            // With no current parameters the cache's defaults are used. oldTextRenderingParams
            // stays null, so Dispose leaves the new parameters in place.
            if (oldTextRenderingParams is null)
            {
                props = TextRenderingParamsCache.Instance.GetDefaultProps();
            }
            else
            {
                props = TextRenderingProperties.FromRenderingParams(oldTextRenderingParams);
            }

            props.RenderingMode = renderingMode;
            // Disposes only this constructor's reference to the cached parameters, after they are
            // set on the target.
            using var newParams = TextRenderingParamsCache.Instance.GetParams(props);
            renderTarget.SetTextRenderingParams(newParams);
        }
    }

    public void Dispose()
    {
        if (renderTarget is not null)
        {
            // A scope that started from null parameters has nothing to put back.
            if (oldTextRenderingParams is not null)
            {
                renderTarget.SetTextRenderingParams(oldTextRenderingParams);
                // The saved reference is released after it has been set back, and clearing it
                // makes a repeated Dispose do nothing.
                DisposableUtil.Free(ref oldTextRenderingParams);
            }

            renderTarget = null;
        }
    }
}
