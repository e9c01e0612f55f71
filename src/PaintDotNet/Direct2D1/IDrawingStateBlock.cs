/*
 * Declares a saved drawing state. Its description can be read or replaced, and DirectWrite text
 * rendering parameters are kept through their own getter and setter.
 */
using PaintDotNet.DirectWrite;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1DrawingStateBlock1>]
public unsafe interface IDrawingStateBlock
    : IDirect2DResource
{
    DrawingStateDescription Description { get; set; }

    ITextRenderingParameters GetTextRenderingParameters();
    void SetTextRenderingParameters(ITextRenderingParameters parameters);
}
