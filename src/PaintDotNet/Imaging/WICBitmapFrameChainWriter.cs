/*
 * Wraps a WIC frame-chain writer, so callers can check whether a chain type is supported and then
 * append new frame encoders to that chain. Each call casts the chain type directly to WIC's enum,
 * holds a self handle and throws on any failing HRESULT.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    [ComObjectRefImpl<IWICBitmapFrameChainWriter>]
    internal unsafe partial class WICBitmapFrameChainWriter
        : ComObjectRef, IBitmapFrameChainWriter
    {
        public WICBitmapFrameChainWriter(IWICBitmapFrameChainWriter* pObject)
            : base((IUnknown*)(PIWICBitmapFrameChainWriter)pObject)
        {
        }

        public bool IsChainTypeSupported(BitmapChainType chainType)
        {
            using SelfHandle selfHandle = AcquireSelfHandle();

            BOOL result;
            HRESULT hr = selfHandle.pWICBitmapFrameChainWriter->DoesSupportChainType((WICBitmapChainType)chainType, &result);
            hr.ThrowOnError();

            // WIC reports support as a nonzero BOOL, and the explicit cast maps that to a bool.
            return (bool)result;
        }

        public IBitmapFrameEncode AppendFrameToChain(BitmapChainType chainType, out PaintDotNet.ComponentModel.IPropertyBag2 encoderOptions)
        {
            using SelfHandle selfHandle = AcquireSelfHandle();
            using ComPtr<IWICBitmapFrameEncode> spFrameEncode = default;
            using ComPtr<TerraFX.Interop.Windows.IPropertyBag2> spEncoderOptions = default;

            // WIC returns both the new frame encoder and its options bag. Both local ComPtrs are
            // released when the method ends, after the wrappers have been created from them.
            HRESULT hr = selfHandle.pWICBitmapFrameChainWriter->AppendFrameToChain((WICBitmapChainType)chainType, spFrameEncode.GetAddressOf(), spEncoderOptions.GetAddressOf());
            hr.ThrowOnError();

            var result = ComObjectRef.CreateRef<IBitmapFrameEncode>(spFrameEncode).NotNull();
            encoderOptions = ComObjectRef.CreateRef<PaintDotNet.ComponentModel.IPropertyBag2>(spEncoderOptions).NotNull();
            return result;
        }
    }
}
