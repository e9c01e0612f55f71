/*
 * Reads the frames chained to a decoded frame through WIC. The BitmapChainType argument is cast
 * straight to WICBitmapChainType, so the two enums must share their numeric values.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    [ComObjectRefImpl<IWICBitmapFrameChainReader>]
    internal unsafe partial class WICBitmapFrameChainReader
        : ComObjectRef, IBitmapFrameChainReader
    {
        public WICBitmapFrameChainReader(IWICBitmapFrameChainReader* pObject)
            : base((IUnknown*)(PIWICBitmapFrameChainReader)pObject)
        {
        }

        public int GetChainedFrameCount(BitmapChainType chainType)
        {
            using SelfHandle selfHandle = AcquireSelfHandle();

            uint chainCount;

            // The valid indices for GetChainedFrame run from 0 to this count minus one.
            HRESULT hr = selfHandle.pWICBitmapFrameChainReader->GetChainedFrameCount((WICBitmapChainType)chainType, &chainCount);
            hr.ThrowOnError();

            return (int)chainCount;
        }

        /// <summary>
        /// The index is cast to uint, so a negative index reaches WIC as a large unsigned value.
        /// Any failing HRESULT from that call then throws.
        /// </summary>
        public IBitmapFrameDecode GetChainedFrame(BitmapChainType chainType, int index)
        {
            using SelfHandle selfHandle = AcquireSelfHandle();
            using ComPtr<IWICBitmapFrameDecode> spBitmapFrame = default;

            HRESULT hr = selfHandle.pWICBitmapFrameChainReader->GetChainedFrame((WICBitmapChainType)chainType, (uint)index, spBitmapFrame.GetAddressOf());
            hr.ThrowOnError();

            return ComObjectRef.CreateRef<IBitmapFrameDecode>(spBitmapFrame).NotNull();
        }
    }
}
