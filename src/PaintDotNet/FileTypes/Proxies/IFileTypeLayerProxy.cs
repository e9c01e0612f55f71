/*
 * Wraps a single file-type layer in a proxy that checks its own disposal state and then reads or
 * writes the matching property on the inner layer. The writable BlendMode, Name, Opacity and
 * Visible each have an explicit IReadOnlyFileTypeLayer getter that casts InnerRef, so each path
 * uses the inner layer's implementation of the interface it was called through. Metadata and
 * bitmaps come back as the inner layer gives them and are not wrapped here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes.Proxies
{
    /// <summary>
    /// Keeps no copy of any layer value; every read and write goes to InnerRef at call time.
    /// </summary>
    internal sealed class IFileTypeLayerProxy
        : ObjectRefProxy<IFileTypeLayer>
        , IFileTypeLayer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeLayerProxy(IFileTypeLayer objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped layer itself after the base constructor has stored it.
            objectRef.VerifyNotDisposed();
        }

        public LayerBlendMode BlendMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BlendMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // No validation here; the inner layer alone decides whether a blend mode is
                // accepted.
                InnerRef.BlendMode = value;
            }
        }

        public IFileTypeLayerMetadata Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The metadata object is returned as is, not wrapped in a metadata proxy, so calls
                // on it are not guarded by this layer proxy's disposal check.
                return InnerRef.Metadata;
            }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Name;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Any checking of the new name is left to the inner layer.
                InnerRef.Name = value;
            }
        }

        public float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Opacity;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // No clamping or range check on the value here; the inner layer decides how
                // out-of-range opacities are handled.
                InnerRef.Opacity = value;
            }
        }

        public bool Visible
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Visible;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Visible = value;
            }
        }

        LayerBlendMode IReadOnlyFileTypeLayer.BlendMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Goes through the inner layer's IReadOnlyFileTypeLayer implementation rather than
                // the public BlendMode above.
                return ((IReadOnlyFileTypeLayer)InnerRef).BlendMode;
            }
        }

        IReadOnlyFileTypeLayerMetadata IReadOnlyFileTypeLayer.Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Returns the inner layer's read-only metadata view, again without a proxy.
                return ((IReadOnlyFileTypeLayer)InnerRef).Metadata;
            }
        }

        string IReadOnlyFileTypeLayer.Name
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyFileTypeLayer)InnerRef).Name;
            }
        }
        
        public string NameRaw
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Has no read-only counterpart and no setter; it only forwards the inner value.
                return InnerRef.NameRaw;
            }
        }

        float IReadOnlyFileTypeLayer.Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyFileTypeLayer)InnerRef).Opacity;
            }
        }

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Size and PixelFormat are read from the inner layer on each call and are never
                // cached.
                return InnerRef.Size;
            }
        }

        bool IReadOnlyFileTypeLayer.Visible
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyFileTypeLayer)InnerRef).Visible;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapSource GetBitmap()
        {
            VerifyNotDisposed();
            // Each call asks the inner layer again; nothing is cached here, and the result is not
            // wrapped.
            return InnerRef.GetBitmap();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // Reachable only through IInternalImpl, and forwards through the same interface on the
            // inner layer.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
