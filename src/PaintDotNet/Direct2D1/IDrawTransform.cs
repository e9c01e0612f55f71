/*
 * Declares a custom transform that draws with a shader; Direct2D hands it an IDrawInfo through
 * SetDrawInfo.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[CustomImplementationAllowed]
[NativeInterface<ID2D1DrawTransform>]
public unsafe interface IDrawTransform
    : ITransform
{
    void SetDrawInfo(IDrawInfo drawInfo);
}
