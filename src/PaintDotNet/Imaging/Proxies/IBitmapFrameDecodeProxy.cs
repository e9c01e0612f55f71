/*
 * Wraps a decoded bitmap frame so that each member first checks that the proxy is not disposed and
 * then forwards to the wrapped frame. The factory is the entry point: it casts the given object
 * reference to IBitmapFrameDecode and builds the proxy. The constructor also runs the wrapped
 * frame's own check. Nothing is cached, so every property read goes to the wrapped frame again.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// Represents a proxy factory for creating
    /// <see cref="IBitmapFrameDecode">IBitmapFrameDecode</see> proxies.
    /// </summary>
    internal sealed class IBitmapFrameDecodeProxyFactory
        : ObjectRefProxyFactory
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement
            // IBitmapFrameDecode, so this factory only works with frame decode references.
            return new IBitmapFrameDecodeProxy((IBitmapFrameDecode)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Represents a bitmap frame's image data (with optional colors and
    /// metadata) that comes from a bitmap decoder.
    /// The bitmap frame decode is owned by a bitmap decoder.
    /// </summary>
    internal sealed class IBitmapFrameDecodeProxy
        : ObjectRefProxy<IBitmapFrameDecode>, IBitmapFrameDecode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapFrameDecodeProxy(IBitmapFrameDecode objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs the wrapped object's own not-disposed check after the base constructor has run,
            // so no proxy is handed out around a frame that fails it. The members below check the
            // proxy's own disposal state instead.
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        public IReadOnlyList<IColorContext> ColorContexts
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The list is returned as the wrapped frame gives it; its items are not wrapped in
                // proxies here.
                return InnerRef.ColorContexts;
            }
        }

        /// <inheritdoc/>
        public IMetadataQueryReader Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Metadata;
            }
        }

        /// <inheritdoc/>
        public IBitmapSource? Thumbnail
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // May be null, as the return type allows, and that null is passed through
                // unchanged.
                return InnerRef.Thumbnail;
            }
        }

        /// <inheritdoc/>
        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        /// <inheritdoc/>
        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }
        }

        /// <inheritdoc/>
        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            VerifyNotDisposed();
            // srcRect is passed on by readonly reference, so the nullable rectangle reaches the
            // wrapped frame without a copy. The proxy leaves any checks of the buffer pointer,
            // stride and size to the wrapped frame.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            return InnerRef.GetPalette();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // The disposal check still runs first. The call then reaches the wrapped frame through
            // a cast to IInternalImpl, which throws InvalidCastException if the wrapped frame does
            // not implement that interface.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
