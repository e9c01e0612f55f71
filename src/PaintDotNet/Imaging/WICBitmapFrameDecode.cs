/*
 * Wraps a decoded WIC frame and adds its color contexts, metadata reader and thumbnail to the
 * inherited bitmap-source members. The color contexts and the metadata reader are fetched lazily
 * on first read, cached in fields and freed in Dispose. The thumbnail is fetched anew on every
 * read. Each getter treats the HRESULTs meaning the codec lacks the feature as an absent result,
 * not an error.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    [ComObjectRefImpl<IWICBitmapFrameDecode>]
    internal unsafe partial class WICBitmapFrameDecode
        : WICBitmapSource, IBitmapFrameDecode
    {
        /// <summary>
        /// Filled on the first Metadata read. It stays null when the codec has no metadata, so
        /// every later read asks WIC again.
        /// </summary>
        private IMetadataQueryReader? metadata;
        private IReadOnlyList<IColorContext>? colorContexts;

        public WICBitmapFrameDecode(IWICBitmapFrameDecode* pObject)
            : base((IWICBitmapSource*)(PIWICBitmapFrameDecode)pObject)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Metadata is freed on both dispose paths, but color contexts only when disposing is
            // true. The list reference is dropped either way.
            DisposableUtil.Free(ref this.metadata, disposing);

            if (disposing)
            {
                DisposableUtil.FreeContents(this.colorContexts);
            }

            this.colorContexts = null;

            base.Dispose(disposing);
        }

        void IBitmapSource.CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        public IReadOnlyList<IColorContext>? ColorContexts
        {
            get
            {
                using SelfHandle selfHandle = AcquireSelfHandle();

                if (this.colorContexts is null)
                {
                    uint count = 0;

                    // This first call passes a zero count and a null array only to learn how many
                    // contexts exist.
                    HRESULT hr = selfHandle.pWICBitmapFrameDecode->GetColorContexts(0, null, &count);

                    // These codes mean the codec offers no color contexts, so they are treated as
                    // a count of zero.
                    if (hr == WINCODEC_ERR.WINCODEC_ERR_UNSUPPORTEDOPERATION ||
                        hr == E.E_INVALIDARG ||
                        hr == E.E_NOTIMPL)
                    {
                        count = 0;
                    }
                    else
                    {
                        hr.ThrowOnError();
                    }

                    if (count == 0)
                    {
                        // The empty result is not cached, so the query repeats on each read.
                        return Array.Empty<IColorContext>();
                    }

                    // WIC's GetColorContexts fills color context objects that the caller has
                    // created, so one is made per slot through the imaging factory before the
                    // second call.
                    using var vecspColorContexts = new ComPtrArray<IWICColorContext>((int)count);

                    using ComPtr<IWICImagingFactory2> spImagingFactory = default;

                    hr = WIC.GetImagingFactory(spImagingFactory.GetAddressOf());
                    hr.ThrowOnError();

                    for (int i = 0; i < (int)count; ++i)
                    {
                        hr = spImagingFactory.Get()->CreateColorContext((IWICColorContext**)vecspColorContexts.GetAddressOfElement(i));
                        hr.ThrowOnError();
                    }

                    uint actualCount = 0;
                    hr = selfHandle.pWICBitmapFrameDecode->GetColorContexts(count, (IWICColorContext**)vecspColorContexts.GetAddressOfElement(0), &actualCount);
                    hr.ThrowOnError();

                    // If the count changes between the two calls, an internal error is thrown
                    // instead of returning a partial list.
                    if (count != actualCount)
                    {
                        throw new InternalErrorException();
                    }

                    var colorContextArray = new IColorContext[count];

                    for (int i = 0; i < colorContextArray.Length; ++i)
                    {
                        colorContextArray[i] = ComObjectRef.CreateRef<IColorContext>(vecspColorContexts[i]).NotNull();
                    }

                    this.colorContexts = colorContextArray;
                }

                return this.colorContexts;
            }
        }

        public IMetadataQueryReader? Metadata
        {
            get
            {
                using SelfHandle selfHandle = AcquireSelfHandle();

                if (this.metadata is null)
                {
                    using ComPtr<IWICMetadataQueryReader> spMetadataQueryReader = default;
                    HRESULT hr = selfHandle.pWICBitmapFrameDecode->GetMetadataQueryReader(spMetadataQueryReader.GetAddressOf());

                    // Unlike ColorContexts, E_INVALIDARG is not accepted here and throws. The two
                    // listed codes return null without caching anything.
                    if (hr == WINCODEC_ERR.WINCODEC_ERR_UNSUPPORTEDOPERATION ||
                        hr == E.E_NOTIMPL)
                    {
                        return null;
                    }

                    hr.ThrowOnError();

                    this.metadata = ComObjectRef.CreateRef<IMetadataQueryReader>(spMetadataQueryReader);
                }

                return this.metadata;
            }
        }

        public IBitmapSource? Thumbnail
        {
            get
            {
                using SelfHandle selfHandle = AcquireSelfHandle();

                using ComPtr<IWICBitmapSource> spBitmapSource = default;

                // The exception tunnel is cleared on the three no-thumbnail codes, so those never
                // throw. Otherwise it receives the HRESULT and throws on failure.
                using var et = new ExceptionTunnel();

                HRESULT hr = selfHandle.pWICBitmapFrameDecode->GetThumbnail(spBitmapSource.GetAddressOf());
                if (hr == WINCODEC_ERR.WINCODEC_ERR_CODECNOTHUMBNAIL ||
                    hr == WINCODEC_ERR.WINCODEC_ERR_UNSUPPORTEDOPERATION ||
                    hr == E.E_NOTIMPL)
                {
                    et.Clear();
                    return null;
                }

                et.ThrowOnError(hr);

                // Nothing is cached here, so each read returns a new wrapper, unlike the color
                // contexts and metadata.
                return ComObjectRef.CreateRef<IBitmapSource>(spBitmapSource);
            }
        }
    }
}
