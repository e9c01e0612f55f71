/*
 * Wraps a native WIC bitmap source as IBitmapSource. Size and pixel format are answered from
 * cached fields rather than from calls into the native object.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    internal unsafe class WICBitmapSource
        : WICObject
        , IBitmapSource
    {
        private SizeInt32 m_cachedSize;
        private PixelFormat m_cachedPixelFormat;

        private IWICBitmapSource* m_pBitmapSource
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapSource*)GetNativeObjectNoAddRef();
        }

        /// <summary>
        /// Both properties return the cached values directly, with no native call.
        /// </summary>
        public SizeInt32 Size => m_cachedSize;

        public PixelFormat PixelFormat => m_cachedPixelFormat;
    }
}
