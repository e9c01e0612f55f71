/*
 * Visual with 3D features: depth mode, Z offset, opacity, visibility, and 3D transforms given as
 * an object or a 4x4 matrix. These SetTransform overloads sit beside the 2D ones inherited from
 * ICompositionVisual, and the argument type selects which one is called.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionVisual3>]
    internal interface ICompositionVisual3
        : ICompositionVisualDebug
    {
        void SetDepthMode(CompositionDepthMode mode);

        void SetOffsetZ(ICompositionAnimation animation);

        void SetOffsetZ(float offsetY);

        void SetOpacity(ICompositionAnimation animation);

        void SetOpacity(float opacity);

        void SetTransform(ICompositionTransform3D transform);

        void SetTransform(in Matrix4x4Float matrix);

        void SetVisible(bool visible);
    }
}
