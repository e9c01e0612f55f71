/*
 * Wraps a native WIC decoded-frame pointer as an IBitmapFrameDecode, building on the bitmap-source
 * wrapper. The object can hold managed wrappers for the frame's color contexts, metadata reader
 * and thumbnail. Dispose releases those wrappers before the base releases the native frame. The
 * static Create method is a checked way to build the wrapper into a caller-supplied reference.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICBitmapFrameDecode
    : WICBitmapSource,
        IBitmapFrameDecode
{
    private IReadOnlyList<IColorContext>? m_colorContexts;
    private IMetadataQueryReader? m_metadata;
    private IBitmapSource? m_thumbnail;

    private IWICBitmapFrameDecode* m_pBitmapFrameDecode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICBitmapFrameDecode*)GetNativeObjectNoAddRef();
    }

    internal WICBitmapFrameDecode(IWICBitmapFrameDecode* pBitmapFrameDecode)
        : base((IWICBitmapSource*)pBitmapFrameDecode)
    {
    }

    /// <summary>
    /// Rejects a null pointer before building the wrapper, so a null never reaches the base
    /// constructor. On success the new wrapper is written to rcwResult.
    /// </summary>
    internal static void Create(IWICBitmapFrameDecode* pObject, ref WICBitmapFrameDecode rcwResult)
    {
        Validate.IsNotNull(pObject, nameof(pObject));
        rcwResult = new WICBitmapFrameDecode(pObject);
    }

    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                // The list is passed by value, so this call cannot clear the field itself; the
                // next line sets it to null so a second Dispose does not free the same elements
                // again.
                DisposableUtil.FreeContents(m_colorContexts);
                m_colorContexts = null;

                DisposableUtil.Free(ref m_metadata);
                DisposableUtil.Free(ref m_thumbnail);
                // Keeps this object reachable until the child wrappers have been released, before
                // the base releases the native frame.
                GC.KeepAlive(this);
            }
            finally
            {
                // Runs in finally so the native frame is released even if freeing one of the child
                // wrappers throws.
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
