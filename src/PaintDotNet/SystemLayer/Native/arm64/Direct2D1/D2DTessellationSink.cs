/*
 * Wraps a native ID2D1TessellationSink as an ITessellationSink. It is not a resource, so the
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
    internal class D2DTessellationSink
        : D2DObject
        , ITessellationSink
    {
        internal unsafe D2DTessellationSink(ID2D1TessellationSink* pResource)
            : base((IUnknown*)pResource)
        {
        }

        /// <summary>
        /// Casts the IUnknown-typed pointer back to the tessellation sink interface.
        /// </summary>
        private unsafe ID2D1TessellationSink* m_pTessellationSink
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1TessellationSink*)GetNativeObjectNoAddRef();
        }
    }
}
