/*
 * Second visual revision that adds an opacity mode and back-face visibility; it prefers
 * ICompositionVisualDebug, which derives from it.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionVisual2>]
    [PreferDerivedInterface<ICompositionVisualDebug>]
    internal interface ICompositionVisual2
        : ICompositionVisual
    {
        void SetOpacityMode(CompositionOpacityMode mode);

        void SetBackFaceVisibility(CompositionBackFaceVisibility visibility);
    }
}
