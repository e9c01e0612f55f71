/*
 * Wraps native WIC decoder information as IBitmapDecoderInfo. It extends WICBitmapCodecInfo,
 * passing the pointer up as codec info, and adds a cache for the decoder's byte patterns.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    internal unsafe class WICBitmapDecoderInfo
        : WICBitmapCodecInfo
        , IBitmapDecoderInfo
    {
        /// <summary>
        /// Null until the patterns are first cached.
        /// </summary>
        private ReadOnlyCollection<BitmapPattern>? m_patterns;

        private IWICBitmapDecoderInfo* m_pBitmapDecoderInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapDecoderInfo*)GetNativeObjectNoAddRef();
        }

        internal WICBitmapDecoderInfo(
            IWICBitmapDecoderInfo* pBitmapDecoderInfo)
            : base(
                (IWICBitmapCodecInfo*)pBitmapDecoderInfo)
        {
        }
    }
}
