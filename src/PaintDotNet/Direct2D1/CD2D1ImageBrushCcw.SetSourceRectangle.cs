using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

// The ID2D1ImageBrush slot that CD2D1ImageBrushCcw.cs leaves out: the setter beside its
// GetSourceRectangle, in the same form as the wrapper's other setters.
internal partial struct CD2D1ImageBrushCcw
{
    public unsafe void SetSourceRectangle(D2D_RECT_F* sourceRectangle)
    {
        try
        {
            Validate.IsNotNull(sourceRectangle);
            GetObject().SourceRectangle = (RectFloat)CastOperators.__cast(in *sourceRectangle);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }
}
