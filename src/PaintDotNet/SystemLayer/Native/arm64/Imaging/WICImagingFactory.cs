/*
 * Wraps a native WIC imaging factory pointer as the managed imaging factory interfaces, and is the
 * base class of the component factory wrapper. It owns a cache that maps each pixel format to a
 * pixel-format info wrapper, and a cached value may be null. Dispose disposes every cached wrapper
 * under the cache's lock and empties the cache before the base class releases the native factory.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICImagingFactory
    : WICObject,
        IImagingFactory,
        IImagingFactoryInternal
{
    /// <summary>
    /// Null values are allowed, so a format may be cached with no info object attached; Dispose
    /// skips those entries.
    /// </summary>
    private Dictionary<PixelFormat, IPixelFormatInfo?> m_pixelFormatToInfoCache = new();

    private IWICImagingFactory* m_pImagingFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICImagingFactory*)GetNativeObjectNoAddRef();
    }

    internal WICImagingFactory(IWICImagingFactory* pImagingFactory)
        : base((IUnknown*)pImagingFactory)
    {
    }

    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                // Taking the dictionary's lock keeps other code that locks the same dictionary
                // from running while the entries are disposed and cleared.
                lock (m_pixelFormatToInfoCache)
                {
                    foreach (var kvp in m_pixelFormatToInfoCache)
                    {
                        kvp.Value?.Dispose();
                    }

                    // Clearing after disposal drops the now-dead wrappers, so the cache is empty
                    // if it is reached again.
                    m_pixelFormatToInfoCache.Clear();
                }

                GC.KeepAlive(this);
            }
            finally
            {
                // Runs in finally so the native factory is released even if disposing a cached
                // entry throws.
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
