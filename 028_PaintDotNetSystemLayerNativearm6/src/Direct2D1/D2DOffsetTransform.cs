using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    /// <summary>
    /// Wraps a native offset transform used in effect transform graphs.
    /// </summary>
    internal class D2DOffsetTransform
        : D2DTransformNode
        , IOffsetTransform
    {
        /// <summary>
        /// The pointer is passed to the base as a generic transform node.
        /// </summary>
        internal unsafe D2DOffsetTransform(ID2D1OffsetTransform* pOffsetTransform)
            : base((ID2D1TransformNode*)pOffsetTransform)
        {
        }

        /// <summary>
        /// Reads the held pointer without adding a reference; it is valid only while this wrapper
        /// lives.
        /// </summary>
        private unsafe ID2D1OffsetTransform* m_pOffsetTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1OffsetTransform*)GetNativeObjectNoAddRef();
        }

        public unsafe Point2Int32 Offset
        {
            get
            {
                VerifyNotDisposed();
                POINT offset = m_pOffsetTransform->GetOffset();
                GC.KeepAlive(this);
                // POINT and Point2Int32 are both two 32-bit integers, x then y.
                return Unsafe.BitCast<POINT, Point2Int32>(offset);
            }

            set
            {
                VerifyNotDisposed();
                m_pOffsetTransform->SetOffset((POINT)CastOperators.__cast(value));
                GC.KeepAlive(this);
            }
        }
    }
}
