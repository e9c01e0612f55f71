/*
 * Wraps a frame encoder using the same pattern as the other proxies. The factory casts the object
 * reference and builds the proxy, and the constructor checks the wrapped encoder. Every setter,
 * write and Commit first verifies that the proxy is not disposed and then forwards unchanged. The
 * proxy keeps no state of its own and enforces no call order, so any required sequence of
 * Initialize, size and format setup, pixel writes and Commit is decided by the wrapped encoder.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// Represents a proxy factory for creating
    /// <see cref="IBitmapFrameEncode">IBitmapFrameEncode</see> proxies.
    /// </summary>
    internal sealed class IBitmapFrameEncodeProxyFactory
        : ObjectRefProxyFactory
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override PaintDotNet.ComponentModel.ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // Casting to IBitmapFrameEncode throws InvalidCastException for any other kind of
            // object reference.
            return new IBitmapFrameEncodeProxy((IBitmapFrameEncode)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Performs the encoding of an individual image frame.
    /// </summary>
    internal sealed class IBitmapFrameEncodeProxy
        : ObjectRefProxy<IBitmapFrameEncode>, IBitmapFrameEncode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapFrameEncodeProxy(IBitmapFrameEncode objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped encoder once at construction. The members below check only the
            // proxy's own disposal state.
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        public IMetadataQueryWriter? Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // May be null, as the nullable return type allows. The proxy passes the wrapped
                // encoder's value through without substituting one.
                return InnerRef.Metadata;
            }
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Commit()
        {
            VerifyNotDisposed();
            // Forwarded like every other call. The proxy itself only checks disposal, so it does
            // not block calls made after Commit.
            InnerRef.Commit();
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Initialize(IPropertyBag2? encoderOptions)
        {
            VerifyNotDisposed();
            // The signature allows a null encoderOptions, and a null is passed on as is.
            InnerRef.Initialize(encoderOptions);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetColorContexts(ReadOnlySpan<IColorContext> colorContexts)
        {
            VerifyNotDisposed();
            InnerRef.SetColorContexts(colorContexts);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPalette(IPalette palette)
        {
            VerifyNotDisposed();
            InnerRef.SetPalette(palette);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPixelFormat(in PixelFormat requestedPixelFormat, out PixelFormat actualPixelFormat)
        {
            VerifyNotDisposed();
            // The out parameter goes straight to the wrapped encoder, so actualPixelFormat holds
            // whatever that encoder assigns. The proxy does not compare it with the requested
            // format.
            InnerRef.SetPixelFormat(in requestedPixelFormat, out actualPixelFormat);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetResolution(Vector2Double dpi)
        {
            VerifyNotDisposed();
            InnerRef.SetResolution(dpi);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetSize(SizeInt32 size)
        {
            VerifyNotDisposed();
            InnerRef.SetSize(size);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetThumbnail(IBitmapSource thumbnail)
        {
            VerifyNotDisposed();
            InnerRef.SetThumbnail(thumbnail);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void WritePixels(
            int lineCount,
            void* pBuffer,
            int bufferStride,
            uint bufferSize)
        {
            VerifyNotDisposed();
            // The pointer, stride and size go through untouched. The proxy does not relate
            // bufferSize to lineCount rows of bufferStride bytes.
            InnerRef.WritePixels(lineCount, pBuffer, bufferStride, bufferSize);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteSource(
            IBitmapSource bitmapSource,
            in RectInt32? sourceRect = default)
        {
            VerifyNotDisposed();
            // sourceRect defaults to null when omitted, and that null is forwarded by readonly
            // reference.
            InnerRef.WriteSource(bitmapSource, in sourceRect);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // Forwards through an IInternalImpl cast after the disposal check, as in the decode
            // proxy.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
