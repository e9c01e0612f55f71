/*
 * Wraps a native ID2D1OffsetTransform as an IOffsetTransform. It builds on the transform-node
 * wrapper, which receives the pointer as an ID2D1TransformNode.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DOffsetTransform
        : D2DTransformNode
        , IOffsetTransform
    {
        internal unsafe D2DOffsetTransform(ID2D1OffsetTransform* pOffsetTransform)
            : base((ID2D1TransformNode*)pOffsetTransform)
        {
        }

        /// <summary>
        /// Reads the node pointer back as the offset transform interface.
        /// </summary>
        private unsafe ID2D1OffsetTransform* m_pOffsetTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1OffsetTransform*)GetNativeObjectNoAddRef();
        }
    }
}
