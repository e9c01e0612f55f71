/*
 * Wraps a native WIC bitmap decoder as IBitmapDecoder and caches managed wrappers for its color
 * contexts, decoder info, metadata, palette, preview, thumbnail and frames. On explicit disposal
 * each cached wrapper is released before the base releases the native decoder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.Collections;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    internal unsafe class WICBitmapDecoder
        : WICObject
        , IBitmapDecoder
    {
        private IReadOnlyList<IColorContext>? m_colorContexts;
        private IBitmapDecoderInfo? m_decoderInfo;
        private IMetadataQueryReader? m_metadata;
        private IPalette? m_palette;
        private IBitmapSource? m_preview;
        private IBitmapSource? m_thumbnail;
        /// <summary>
        /// Frames are created lazily, so some slots may never have been filled.
        /// </summary>
        private LazyResultList<IBitmapFrameDecode>? m_frames;

        private IWICBitmapDecoder* m_pBitmapDecoder
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapDecoder*)GetNativeObjectNoAddRef();
        }

        internal WICBitmapDecoder(
            IWICBitmapDecoder* pBitmapDecoder)
            : base(
                (IUnknown*)pBitmapDecoder)
        {
        }

        private void DisposeNoCheck()
        {
            // Disposes each color context in the list; the field is then cleared, since the list
            // holds no owning wrapper of its own.
            DisposableUtil.FreeContents(m_colorContexts);
            m_colorContexts = null;

            DisposableUtil.Free(ref m_decoderInfo);

            if (m_frames is not null)
            {
                // The count is read once. Only slots whose lazy result already exists are
                // disposed, so cleanup never creates a frame just to free it.
                for (int i = 0, count = m_frames.Count; i < count; ++i)
                {
                    var frame = m_frames.Source[i];
                    if (frame.TryGetResult(out IBitmapFrameDecode? result))
                    {
                        // A slot can report success with a null result, hence the null-conditional
                        // call.
                        result?.Dispose();
                    }
                }

                m_frames = null;
            }

            DisposableUtil.Free(ref m_metadata);
            DisposableUtil.Free(ref m_palette);
            DisposableUtil.Free(ref m_preview);
            DisposableUtil.Free(ref m_thumbnail);

            // Keeps this object reachable until all caches are released.
            GC.KeepAlive(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeNoCheck();
                }
                finally
                {
                    // This is in finally so the native decoder is released even if freeing a cache
                    // throws.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                base.Dispose(disposing: false);
            }
        }
    }
}
