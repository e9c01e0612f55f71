/*
 * Wraps a native ID2D1Multithread as an IMultithread. It is not a Direct2D resource, so the
 * pointer goes to the base as IUnknown.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DMultithread
        : D2DObject
        , IMultithread
    {
        internal unsafe D2DMultithread(ID2D1Multithread* pMultithread)
            : base((IUnknown*)pMultithread)
        {
        }

        /// <summary>
        /// Casts the base's IUnknown-typed pointer back to the multithread interface.
        /// </summary>
        private unsafe ID2D1Multithread* m_pMultithread
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Multithread*)GetNativeObjectNoAddRef();
        }
    }
}
