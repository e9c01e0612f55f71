/*
 * Wraps a native ID2D1TransformGraph as an ITransformGraph. The effect-author base stores the
 * pointer as a plain IUnknown.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DTransformGraph
        : D2DEffectAuthorObject
        , ITransformGraph
    {
        internal unsafe D2DTransformGraph(ID2D1TransformGraph* pTransformGraph)
            : base((IUnknown*)pTransformGraph)
        {
        }

        /// <summary>
        /// The cast is valid because the constructor only takes a transform graph pointer.
        /// </summary>
        private unsafe ID2D1TransformGraph* m_pTransformGraph
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1TransformGraph*)GetNativeObjectNoAddRef();
        }
    }
}
