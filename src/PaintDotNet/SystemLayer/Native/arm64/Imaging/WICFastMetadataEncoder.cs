/*
 * Wraps a native WIC fast metadata encoder pointer as an IFastMetadataEncoder. It can keep a
 * managed metadata query writer wrapper, and Dispose frees that writer before the base class
 * releases the native encoder.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICFastMetadataEncoder
    : WICObject,
        IFastMetadataEncoder
{
    private IMetadataQueryWriter? m_metadata;

    private IWICFastMetadataEncoder* m_pFastMetadataEncoder
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICFastMetadataEncoder*)GetNativeObjectNoAddRef();
    }

    internal WICFastMetadataEncoder(IWICFastMetadataEncoder* pFastMetadataEncoder)
        : base((IUnknown*)pFastMetadataEncoder)
    {
    }

    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                // Released before the encoder, since the writer belongs to the encoder and should
                // not outlive it.
                DisposableUtil.Free(ref m_metadata);
                GC.KeepAlive(this);
            }
            finally
            {
                // In finally so the native encoder is released even when freeing the writer
                // throws.
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
