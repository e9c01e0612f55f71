/*
 * Filter effect wrapper for the native blend effect; its only added member sets a Direct2D blend
 * mode.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionBlendEffect>]
    internal interface ICompositionBlendEffect
        : ICompositionFilterEffect
    {
        void SetMode(Direct2D1.BlendMode mode);
    }
}
