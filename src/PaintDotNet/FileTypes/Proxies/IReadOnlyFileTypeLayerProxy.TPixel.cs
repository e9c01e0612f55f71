/*
 * Wraps a read-only typed layer so that each property read and bitmap request first checks the
 * proxy is not disposed and then forwards to the inner layer, with a factory that creates the
 * proxy from a generic object reference. Values, the metadata object and bitmaps come back exactly
 * as the inner layer returns them; this class wraps none of them.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies
{
    /// <summary>
    /// Generic per pixel type, so CreateProxy's cast throws InvalidCastException when the reference
    /// does not implement IReadOnlyFileTypeLayer for this same TPixel.
    /// </summary>
    internal sealed class IReadOnlyFileTypeLayerProxyFactory<TPixel> : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IReadOnlyFileTypeLayerProxy<TPixel>((IReadOnlyFileTypeLayer<TPixel>)objectRef, proxyOptions);
        }
    }

    internal sealed class IReadOnlyFileTypeLayerProxy<TPixel>
        : ObjectRefProxy<IReadOnlyFileTypeLayer<TPixel>>,
        IReadOnlyFileTypeLayer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// AggressiveInlining on these thin forwarders asks the JIT to inline them, so the wrapper
        /// adds little beyond the disposal check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeLayerProxy(
            IReadOnlyFileTypeLayer<TPixel> objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped layer itself so no proxy is built around an already disposed
            // layer.
            objectRef.VerifyNotDisposed();
        }

        // IReadOnlyFileTypeLayer<TPixel>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapSource<TPixel> GetBitmap()
        {
            VerifyNotDisposed();
            // Typed bitmap access; the untyped GetBitmap below reaches the inner layer through the
            // non-generic interface instead.
            return InnerRef.GetBitmap();
        }

        // IReadOnlyFileTypeLayer
        public LayerBlendMode BlendMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BlendMode;
            }
        }

        // IReadOnlyFileTypeLayer        
        public IReadOnlyFileTypeLayerMetadata Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The metadata is returned from the inner layer directly, not wrapped in a
                // metadata proxy by this class.
                return InnerRef.Metadata;
            }
        }

        // IReadOnlyFileTypeLayer
        public string Name
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Name and NameRaw are separate inner properties; each is forwarded unchanged,
                // with no conversion between them here.
                return InnerRef.Name;
            }
        }

        // IReadOnlyFileTypeLayer
        public string NameRaw
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.NameRaw;
            }
        }

        // IReadOnlyFileTypeLayer
        public float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Opacity;
            }
        }

        // IReadOnlyFileTypeLayer
        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        // IReadOnlyFileTypeLayer
        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        // IReadOnlyFileTypeLayer
        public bool Visible
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Visible;
            }
        }

        // IReadOnlyFileTypeLayer
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IFileTypeBitmapSource IReadOnlyFileTypeLayer.GetBitmap()
        {
            VerifyNotDisposed();
            // Casting to the non-generic interface selects its own GetBitmap rather than the typed
            // overload above.
            return ((IReadOnlyFileTypeLayer)InnerRef).GetBitmap();
        }

        // IInternalImpl
        [Obsolete(DeprecationText.DoNotUseDirectlyText, error: true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
