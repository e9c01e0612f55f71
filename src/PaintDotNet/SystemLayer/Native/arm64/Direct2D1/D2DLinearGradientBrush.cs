/*
 * Wraps a native ID2D1LinearGradientBrush and keeps the managed IGradientStopCollection it is tied
 * to. Disposing frees that collection first and then lets the brush base release the native brush.
 * With disposing false, only the base runs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DLinearGradientBrush
        : D2DBrush
        , ILinearGradientBrush
    {
        internal unsafe D2DLinearGradientBrush(ID2D1LinearGradientBrush* pLinearGradientBrush)
            : base((ID2D1Brush*)pLinearGradientBrush)
        {
        }

        private unsafe ID2D1LinearGradientBrush* m_pLinearGradientBrush
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1LinearGradientBrush*)GetNativeObjectNoAddRef();
        }
        /// <summary>
        /// The stop collection owned alongside this brush. It is null until set and freed during
        /// disposal.
        /// </summary>
        private IGradientStopCollection? m_gradientStopCollection = null;
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Passing by ref lets the helper reset the field, so a repeated Dispose finds
                    // nothing left to free.
                    DisposableUtil.Free(ref this.m_gradientStopCollection);

                    // Keeps the wrapper reachable until the managed collection has been handled.
                    GC.KeepAlive(this);
                }
                finally
                {
                    // In finally so the native brush is released even if freeing the collection
                    // throws.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                // Finalizer path: managed fields may already be finalized and are not touched.
                base.Dispose(disposing: false);
            }
        }
    }
}
