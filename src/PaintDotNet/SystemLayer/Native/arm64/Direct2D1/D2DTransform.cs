/*
 * Wraps a native ID2D1Transform as an ITransform, building on the transform-node wrapper.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DTransform
        : D2DTransformNode
        , ITransform
    {
        internal unsafe D2DTransform(ID2D1Transform* pTransform)
            : base((ID2D1TransformNode*)pTransform)
        {
        }

        /// <summary>
        /// Reads the node pointer back as the transform interface the constructor accepted.
        /// </summary>
        private unsafe ID2D1Transform* m_pTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Transform*)GetNativeObjectNoAddRef();
        }
    }
}
