using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;
using PaintDotNet.Rendering;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    /// <summary>
    /// Base for all brush wrappers; it passes the pointer up as an ID2D1Resource.
    /// </summary>
    internal class D2DBrush
        : D2DResource,
          IBrush
    {
        /// <summary>
        /// Borrowed pointer with no AddRef; valid only while this wrapper lives.
        /// </summary>
        private unsafe ID2D1Brush* m_pBrush => (ID2D1Brush*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DBrush(ID2D1Brush* pBrush)
            : base((ID2D1Resource*)pBrush)
        {
        }

        public unsafe float Opacity
        {
            get
            {
                VerifyNotDisposed();
                float opacity = m_pBrush->GetOpacity();
                GC.KeepAlive(this);
                return opacity;
            }

            set
            {
                VerifyNotDisposed();
                m_pBrush->SetOpacity(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Matrix3x2Float has the six-float layout of D2D_MATRIX_3X2_F.
        /// </summary>
        public unsafe Matrix3x2Float Transform
        {
            get
            {
                VerifyNotDisposed();
                D2D_MATRIX_3X2_F transform;
                m_pBrush->GetTransform(&transform);
                GC.KeepAlive(this);
                return Unsafe.BitCast<D2D_MATRIX_3X2_F, Matrix3x2Float>(transform);
            }

            set
            {
                VerifyNotDisposed();
                m_pBrush->SetTransform((D2D_MATRIX_3X2_F*)&value);
                GC.KeepAlive(this);
            }
        }

    }
}
