/*
 * Wraps a native WIC frame-encode pointer as an IBitmapFrameEncode. It can hold a managed metadata
 * query writer wrapper for the frame, and Dispose releases that writer before the base class
 * releases the native frame encoder.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICBitmapFrameEncode
    : WICObject,
        IBitmapFrameEncode
{
    private IMetadataQueryWriter? m_metadata;

    private IWICBitmapFrameEncode* m_pBitmapFrameEncode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICBitmapFrameEncode*)GetNativeObjectNoAddRef();
    }

    internal WICBitmapFrameEncode(IWICBitmapFrameEncode* pBitmapFrameEncode)
        : base((IUnknown*)pBitmapFrameEncode)
    {
    }

    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                // The writer is released first, while the frame encoder it was obtained from is
                // still alive.
                DisposableUtil.Free(ref m_metadata);
                GC.KeepAlive(this);
            }
            finally
            {
                // Placed in finally so the native frame encoder is released even if freeing the
                // metadata writer throws.
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
