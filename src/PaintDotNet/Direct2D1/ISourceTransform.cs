/*
 * Transform that writes its own pixels: SetRenderInfo hands it the render info, and Draw fills
 * drawRect of a target bitmap at targetOrigin. Callers may implement it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SourceTransform"/>.
/// </summary>
[NativeInterface<ID2D1SourceTransform>]
[CustomImplementationAllowed]
public interface ISourceTransform
    : ITransform
{
    void SetRenderInfo(IRenderInfo renderInfo);

    void Draw(
        IDeviceBitmap target,
        RectInt32 drawRect,
        Point2Int32 targetOrigin);
}
