/*
 * Wraps a native WIC bitmap decoder. Initialize binds it to a managed Stream, and properties then
 * expose the container format, color contexts, frames, metadata, palette, preview and thumbnail as
 * managed wrappers. Every member holds a self handle for the whole call, and most native results
 * go through an ExceptionTunnel's ThrowOnError instead of being thrown directly. Color contexts,
 * frames, metadata and palette are cached in fields. Initialize clears these caches before
 * rebinding, and Dispose frees them. DecoderInfo, Preview and Thumbnail are queried again and
 * wrapped anew on each access.
 */
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging
{
    [ComObjectRefImpl<IWICBitmapDecoder>]
    internal partial class WICBitmapDecoder
        : ComObjectRef, IBitmapDecoder
    {
        public unsafe WICBitmapDecoder(IWICBitmapDecoder* pObject)
            : base((IUnknown*)pObject) 
        {
        }

        /// <summary>
        /// The cached wrapper arrays are freed only when disposing. Every field is still reset
        /// either way, and the disposing flag is passed on to each single cached object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposableUtil.FreeArray(ref this.colorContexts);
                DisposableUtil.FreeArray(ref this.frames);
            }

            this.colorContexts = default;
            DisposableUtil.Free(ref this.decoderInfo, disposing);
            this.frames = default;
            DisposableUtil.Free(ref this.metadata, disposing);
            DisposableUtil.Free(ref this.palette, disposing);
            DisposableUtil.Free(ref this.preview, disposing);
            DisposableUtil.Free(ref this.thumbnail, disposing);

            // The base class is disposed last, so the native decoder outlives the wrappers taken
            // from it.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Exposes the managed stream as an IStream, asks the decoder what it can do with that
        /// stream, and casts the result flags unchanged to BitmapDecoderCapabilities. The managed
        /// enum's values must therefore match the native ones.
        /// </summary>
        public unsafe BitmapDecoderCapabilities QueryCapability(Stream stream)
        {
            using var self = AcquireSelfHandle();

            var spStream = default(ComPtr<IStream>);
            try
            {
                HRESULT hr = ComObject.GetIUnknown<IStream>(stream, &spStream);
                hr.ThrowOnError();

                uint dwCapability;
                using var exceptionTunnel = new ExceptionTunnel();
                {
                    hr = self.pWICBitmapDecoder->QueryCapability(spStream, &dwCapability);
                    exceptionTunnel.ThrowOnError(hr);

                    return (BitmapDecoderCapabilities)dwCapability;
                }
            }
            finally
            {
                // Releases the IStream reference even when the wrap or the query throws.
                spStream.Dispose();
            }
        }

        /// <summary>
        /// Caches are cleared before the native Initialize runs. Lists from an earlier stream are
        /// therefore never returned, and the caches stay empty even if binding then fails.
        /// </summary>
        public unsafe void Initialize(Stream stream, BitmapDecodeOptions cacheOptions)
        {
            using var self = AcquireSelfHandle();

            // Mutation
            InvalidateCaches();

            var spStream = default(ComPtr<IStream>);
            try
            {
                HRESULT hr = ComObject.GetIUnknown<IStream>(stream, &spStream);
                hr.ThrowOnError();

                using (var exceptionTunnel = new ExceptionTunnel())
                {
                    hr = self.pWICBitmapDecoder->Initialize(spStream, (WICDecodeOptions)cacheOptions);
                    exceptionTunnel.ThrowOnError(hr);
                }
            }
            finally
            {
                spStream.Dispose();
            }
        }

        /// <summary>
        /// Frees the cached wrappers and resets their fields to null, so the next property access
        /// reloads from the native decoder. decoderInfo is left untouched.
        /// </summary>
        private void InvalidateCaches()
        {
            DisposableUtil.FreeArray(ref this.colorContexts);
            this.colorContexts = default;
            DisposableUtil.FreeArray(ref this.frames);
            this.frames = default;
            DisposableUtil.Free(ref this.metadata);
            DisposableUtil.Free(ref this.palette);
            DisposableUtil.Free(ref this.preview);
            DisposableUtil.Free(ref this.thumbnail);
        }

        public unsafe ContainerFormat ContainerFormat
        {
            get
            {
                using var self = AcquireSelfHandle();

                var containerFormat = default(Guid);

                using var exceptionTunnel = new ExceptionTunnel();
                {
                    HRESULT hr = self.pWICBitmapDecoder->GetContainerFormat(&containerFormat);
                    exceptionTunnel.ThrowOnError(hr);

                    return Unsafe.BitCast<Guid, ContainerFormat>(containerFormat);
                }
            }
        }

        /// <summary>
        /// Null means not yet loaded. An empty array means the decoder has no color contexts.
        /// </summary>
        private IColorContext[]? colorContexts;

        public unsafe IReadOnlyList<IColorContext> ColorContexts
        {
            get
            {
                using var self = AcquireSelfHandle();

                if (this.colorContexts is null)
                {
                    // Set to zero first, because the failure codes accepted below may leave the
                    // output unwritten.
                    uint cColorContexts = 0;
                    using (var exceptionTunnel = new ExceptionTunnel())
                    {
                        HRESULT hr = self.pWICBitmapDecoder->GetColorContexts(0, null, &cColorContexts);
                        // These three codes are treated as having no color contexts, not as
                        // errors. In that case the empty array is cached.
                        if (hr == WINCODEC_ERR_UNSUPPORTEDOPERATION || 
                            hr == E_INVALIDARG || 
                            hr == E_NOTIMPL)
                        {
                            // Decoder does not support color contexts
                            cColorContexts = 0;
                        }
                        else
                        {
                            exceptionTunnel.ThrowOnError(hr);
                        }

                        if (cColorContexts == 0)
                        {
                            this.colorContexts = Array.Empty<IColorContext>();
                        }
                        else
                        {
                            // Holds the native contexts until scope end, after the managed
                            // wrappers have been built from them.
                            using var vecspColorContexts = new ComPtrArray<IWICColorContext>((int)cColorContexts);

                            {
                                using var spWICImagingFactory2 = new ComPtr<IWICImagingFactory2>();

                                hr = WIC.GetImagingFactory(spWICImagingFactory2.GetAddressOf());
                                hr.ThrowOnError();

                                // WIC's GetColorContexts fills contexts that the caller supplies,
                                // so one blank context per slot is created first. For a count of
                                // 2, slots 0 and 1 each receive a new context.
                                for (var i = 0; i < cColorContexts; ++i)
                                {
                                    hr = spWICImagingFactory2.Get()->CreateColorContext((IWICColorContext**)vecspColorContexts.GetAddressOfElement(i));
                                    hr.ThrowOnError();
                                }
                            }

                            uint cActualColorContexts = 0;
                            {
                                // The second call fills the prepared contexts. A count that
                                // differs from the first call throws instead of caching a partial
                                // list.
                                hr = self.pWICBitmapDecoder->GetColorContexts(cColorContexts, (IWICColorContext**)vecspColorContexts.GetAddressOfElement(0), &cActualColorContexts);
                                exceptionTunnel.ThrowOnError(hr);
                                if (cColorContexts != cActualColorContexts)
                                {
                                    throw new InternalErrorException();
                                }
                            }

                            var colorContexts = new IColorContext[cColorContexts];
                            for (var i = 0; i < colorContexts.Length; ++i)
                            {
                                colorContexts[i] = ComObjectRef.CreateRef<IColorContext>(vecspColorContexts[i]).NotNull();
                            }

                            this.colorContexts = colorContexts;
                        }
                    }
                }

                return this.colorContexts;
            }
        }

        private IBitmapDecoderInfo? decoderInfo;

        /// <summary>
        /// Not cached: each access asks the native decoder again and returns a new wrapper.
        /// </summary>
        public unsafe IBitmapDecoderInfo DecoderInfo
        {
            get
            {
                using var self = AcquireSelfHandle();

                using var spDecoderInfo = new ComPtr<IWICBitmapDecoderInfo>();

                HRESULT hr = self.pWICBitmapDecoder->GetDecoderInfo(spDecoderInfo.GetAddressOf());
                hr.ThrowOnError();

                return ComObjectRef.CreateRef<IBitmapDecoderInfo>(spDecoderInfo).NotNull();
            }
        }

        private IBitmapFrameDecode[]? frames;

        public unsafe IReadOnlyList<IBitmapFrameDecode> Frames
        {
            get
            {
                using var self = AcquireSelfHandle();

                // All frames are loaded on first access. A frame count of 3 calls GetFrame with 0,
                // 1 and 2, and a count of zero caches an empty array.
                if (this.frames is null)
                {
                    using var exceptionTunnel = new ExceptionTunnel();

                    uint frameCount;
                    HRESULT hr = self.pWICBitmapDecoder->GetFrameCount(&frameCount);
                    exceptionTunnel.ThrowOnError(hr);

                    if (frameCount == 0)
                    {
                        this.frames = Array.Empty<IBitmapFrameDecode>();
                    }
                    else
                    {
                        var frames = new IBitmapFrameDecode[frameCount];
                        for (int i = 0; i < frames.Length; ++i)
                        {
                            // GetFrame acquires its own self handle while this property still
                            // holds one.
                            frames[i] = GetFrame(i);
                        }

                        this.frames = frames;
                    }
                }

                return this.frames;
            }
        }

        /// <summary>
        /// The index is cast to uint, so callers must pass a value from 0 to the frame count minus
        /// one.
        /// </summary>
        private unsafe IBitmapFrameDecode GetFrame(
            int index)
        {
            using var self = AcquireSelfHandle();

            using var spFrame = new ComPtr<IWICBitmapFrameDecode>();

            using var exceptionTunnel = new ExceptionTunnel();
            {
                HRESULT hr = self.pWICBitmapDecoder->GetFrame((uint)index, spFrame.GetAddressOf());
                exceptionTunnel.ThrowOnError(hr);

                return ComObjectRef.CreateRef<IBitmapFrameDecode>(spFrame).NotNull();
            }
        }

        private IMetadataQueryReader? metadata;

        public unsafe IMetadataQueryReader Metadata
        {
            get
            {
                using var self = AcquireSelfHandle();

                // The two unsupported codes leave the field null, so every later access retries
                // the native call and again returns null.
                if (this.metadata is null)
                {
                    using var spMetadata = new ComPtr<IWICMetadataQueryReader>();

                    using var exceptionTunnel = new ExceptionTunnel();

                    HRESULT hr = self.pWICBitmapDecoder->GetMetadataQueryReader(spMetadata.GetAddressOf());
                    if (hr == WINCODEC_ERR_UNSUPPORTEDOPERATION ||
                        hr == E_NOTIMPL)
                    {
                        // Drops the tunnel's state for this expected failure before null is
                        // returned.
                        exceptionTunnel.Clear();
                        this.metadata = null;
                    }
                    else
                    {
                        exceptionTunnel.ThrowOnError(hr);

                        this.metadata = ComObjectRef.CreateRef<IMetadataQueryReader>(spMetadata);
                    }
                }

                return this.metadata;
            }
        }

        private IPalette? palette;

        public unsafe IPalette? Palette
        {
            get
            {
                using var self = AcquireSelfHandle();

                if (this.palette is null)
                {
                    // WIC copies a palette into an object that the caller provides, so an empty
                    // palette is created from the imaging factory first.
                    using var spImagingFactory = new ComPtr<IWICImagingFactory2>();

                    HRESULT hr = WIC.GetImagingFactory(spImagingFactory.GetAddressOf());
                    hr.ThrowOnError();

                    using var spPalette = new ComPtr<IWICPalette>();

                    hr = spImagingFactory.Get()->CreatePalette(spPalette.GetAddressOf());
                    hr.ThrowOnError();

                    using var exceptionTunnel = new ExceptionTunnel();

                    hr = self.pWICBitmapDecoder->CopyPalette(spPalette);
                    // No palette is treated as null, not as an error. Because null is not cached,
                    // each such access repeats the factory call and CopyPalette.
                    if (hr == WINCODEC_ERR_PALETTEUNAVAILABLE ||
                        hr == WINCODEC_ERR_UNSUPPORTEDOPERATION ||
                        hr == E_NOTIMPL)
                    {
                        this.palette = null;
                    }
                    else
                    {
                        exceptionTunnel.ThrowOnError(hr);

                        this.palette = ComObjectRef.CreateRef<IPalette>(spPalette);
                    }
                }

                return this.palette;
            }
        }

        private IBitmapSource? preview;

        /// <summary>
        /// Not cached: each access queries the decoder again. A missing preview, or one the codec
        /// does not support, yields null.
        /// </summary>
        public unsafe IBitmapSource? Preview
        {
            get
            {
                using var self = AcquireSelfHandle();

                using var spPreview = new ComPtr<IWICBitmapSource>();

                using var exceptionTunnel = new ExceptionTunnel();

                HRESULT hr = self.pWICBitmapDecoder->GetPreview(spPreview.GetAddressOf());
                if (hr == WINCODEC_ERR_CODECNOTHUMBNAIL ||
                    hr == WINCODEC_ERR_UNSUPPORTEDOPERATION ||
                    hr == E_NOTIMPL)
                {
                    exceptionTunnel.Clear();
                    return null;
                }
                else
                {
                    exceptionTunnel.ThrowOnError(hr);

                    return ComObjectRef.CreateRef<IBitmapSource>(spPreview);
                }
            }
        }

        private IBitmapSource? thumbnail;

        /// <summary>
        /// Works like Preview: it is queried on every access, and the same three codes yield null
        /// instead of an exception.
        /// </summary>
        public unsafe IBitmapSource? Thumbnail
        {
            get
            {
                using var self = AcquireSelfHandle();

                using var spThumb = new ComPtr<IWICBitmapSource>();

                using var exceptionTunnel = new ExceptionTunnel();

                HRESULT hr = self.pWICBitmapDecoder->GetThumbnail(spThumb.GetAddressOf());
                if (hr == WINCODEC_ERR_CODECNOTHUMBNAIL ||
                    hr == WINCODEC_ERR_UNSUPPORTEDOPERATION ||
                    hr == E_NOTIMPL)
                {
                    exceptionTunnel.Clear();
                    return null;
                }
                else
                {
                    exceptionTunnel.ThrowOnError(hr);

                    return ComObjectRef.CreateRef<IBitmapSource>(spThumb);
                }
            }
        }
    }
}
