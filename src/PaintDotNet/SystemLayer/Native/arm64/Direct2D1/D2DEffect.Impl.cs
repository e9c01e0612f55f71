/*
 * Exposes the native effect interface by casting the pointer held by the properties base.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal partial class D2DEffect
        : D2DProperties,
          IEffect
    {
        private unsafe ID2D1Effect* m_pEffect => (ID2D1Effect*)this.GetNativeObjectNoAddRef();
    }
}
