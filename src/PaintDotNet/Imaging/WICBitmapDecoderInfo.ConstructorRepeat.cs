/*
 * Wraps a WIC decoder-info COM pointer as an IBitmapDecoderInfo. It hands the pointer to the
 * codec-info base after casting it through the proxy pointer type.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.IO;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    [ComObjectRefImpl<IWICBitmapDecoderInfo>]
    internal unsafe partial class WICBitmapDecoderInfo
        : WICBitmapCodecInfo, IBitmapDecoderInfo
    {
        public WICBitmapDecoderInfo(IWICBitmapDecoderInfo* pObject)
            : base((IWICBitmapCodecInfo*)(PIWICBitmapDecoderInfo)pObject)
        {
        }
    }
}
