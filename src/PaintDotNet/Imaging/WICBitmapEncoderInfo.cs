/*
 * Wraps a WIC encoder-info object and creates encoders from it, either bare or already bound to a
 * .NET stream. Each method holds a self handle while it runs. Each method throws on any failing
 * HRESULT before it wraps the new encoder.
 */
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    [ComObjectRefImpl<IWICBitmapEncoderInfo>]
    internal unsafe partial class WICBitmapEncoderInfo
        : WICBitmapCodecInfo, IBitmapEncoderInfo
    {
        public WICBitmapEncoderInfo(IWICBitmapEncoderInfo* pObject)
            : base((IWICBitmapCodecInfo*)(PIWICBitmapEncoderInfo)pObject)
        {
        }

        /// <summary>
        /// The encoder comes back uninitialized, so the caller must call its Initialize before
        /// using it.
        /// </summary>
        public IBitmapEncoder CreateInstance()
        {
            using SelfHandle selfHandle = AcquireSelfHandle();
            using ComPtr<IWICBitmapEncoder> spBitmapEncoder = default;

            HRESULT hr = selfHandle.pWICBitmapEncoderInfo->CreateInstance(spBitmapEncoder.GetAddressOf());
            hr.ThrowOnError();

            return ComObjectRef.CreateRef<IBitmapEncoder>(spBitmapEncoder).NotNull();
        }

        public IBitmapEncoder CreateInstance(Stream stream)
        {
            using SelfHandle selfHandle = AcquireSelfHandle();
            // Declared outside the try and without using, so the finally releases it on every exit
            // path, including when GetIUnknown, CreateInstance or Initialize fails.
            ComPtr<IStream> spIStream = default;

            try
            {
                HRESULT hr = ComObject.GetIUnknown(stream, &spIStream);
                hr.ThrowOnError();

                using ComPtr<IWICBitmapEncoder> spBitmapEncoder = default;

                hr = selfHandle.pWICBitmapEncoderInfo->CreateInstance(spBitmapEncoder.GetAddressOf());
                hr.ThrowOnError();

                // The returned encoder is already initialized on the stream, with WIC's no-cache
                // option.
                hr = spBitmapEncoder.Get()->Initialize(spIStream, WICBitmapEncoderCacheOption.WICBitmapEncoderNoCache);
                hr.ThrowOnError();

                return ComObjectRef.CreateRef<IBitmapEncoder>(spBitmapEncoder).NotNull();
            }
            finally
            {
                spIStream.Dispose();
            }
        }
    }
}
