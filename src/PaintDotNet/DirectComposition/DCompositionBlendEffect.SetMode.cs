using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    internal unsafe partial class DCompositionBlendEffect
    {
        /// <summary>
        /// Sets the blend mode; the Direct2D blend modes have the native D2D1_BLEND_MODE values.
        /// </summary>
        public void SetMode(Direct2D1.BlendMode mode)
        {
            using var self = AcquireSelfHandle();
            self.pDCompositionBlendEffect->SetMode((D2D1_BLEND_MODE)mode).ThrowOnError();
        }
    }
}
