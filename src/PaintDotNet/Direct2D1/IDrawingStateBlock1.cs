/*
 * Version-1 state block whose Description is re-declared with the DrawingStateDescription1 type.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("689f1f85-c72e-4e33-8f19-85754efd5ace")]
    public interface IDrawingStateBlock1
        : IDrawingStateBlock
    {
        new DrawingStateDescription1 Description { get; set; }

    }
}
