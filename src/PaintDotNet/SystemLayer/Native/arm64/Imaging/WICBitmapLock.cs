/*
 * Exposes a WIC bitmap lock as an IBitmapLock whose public properties are served from cached
 * fields rather than from native calls. The fields hold the buffer pointer, its size and stride,
 * the pixel format and the locked size.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICBitmapLock
    : WICObject,
        IBitmapLock
{
    /// <summary>
    /// Byte size of the locked buffer, kept unsigned to match the native API.
    /// </summary>
    private uint m_cachedBufferSize;

    private void* m_cachedBuffer;

    private PixelFormat m_cachedPixelFormat;
    private SizeInt32 m_cachedSize;
    private int m_cachedBufferStride;

    private IWICBitmapLock* m_pBitmapLock
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICBitmapLock*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// The raw pointer into the locked pixels; it stays usable only while the native lock is alive.
    /// </summary>
    public void* Buffer => m_cachedBuffer;
    public int BufferStride => m_cachedBufferStride;
    public uint BufferSize => m_cachedBufferSize;
    public PixelFormat PixelFormat => m_cachedPixelFormat;
    public SizeInt32 Size => m_cachedSize;
}
