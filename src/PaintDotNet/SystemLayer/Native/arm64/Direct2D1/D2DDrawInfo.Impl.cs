/*
 * Wraps native draw info as render info. The constructor casts its pointer to the render info
 * interface for the base, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDrawInfo
        : D2DRenderInfo,
          IDrawInfo
    {
        private unsafe ID2D1DrawInfo* m_pDrawInfo => (ID2D1DrawInfo*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDrawInfo(ID2D1DrawInfo* pDrawInfo)
            : base((ID2D1RenderInfo*)pDrawInfo)
        {
        }
    }
}
