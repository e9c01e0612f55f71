/*
 * Wraps a native WIC metadata reader pointer as an IMetadataReader. It can hold a managed wrapper
 * for the reader's handler info, and Dispose frees that wrapper before the base class releases the
 * native reader.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICMetadataReader
    : WICObject,
        IMetadataReader
{
    private IMetadataHandlerInfo? m_handlerInfo;

    private IWICMetadataReader* m_pMetadataReader
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICMetadataReader*)GetNativeObjectNoAddRef();
    }

    internal WICMetadataReader(IWICMetadataReader* pMetadataReader)
        : base((IUnknown*)pMetadataReader)
    {
    }

    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                // Releases the handler info wrapper, if one is held, before the native reader goes
                // away.
                DisposableUtil.Free(ref m_handlerInfo);
                GC.KeepAlive(this);
            }
            finally
            {
                // In finally so the native reader is released even when freeing the handler info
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
