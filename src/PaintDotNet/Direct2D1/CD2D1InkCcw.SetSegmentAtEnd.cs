/*
 * Lets native code append a Bézier segment to the wrapped managed ink object by reinterpreting the
 * native segment as InkBezierSegment, and tunnels any exception while returning its HResult.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial struct CD2D1InkCcw
    {
        public HRESULT SetSegmentAtEnd(D2D1_INK_BEZIER_SEGMENT* segment)
        {
            try
            {
                Validate.IsNotNull(segment);

                GetObject().SetSegmentAtEnd(in *(InkBezierSegment*)segment);

                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }
    }
}
