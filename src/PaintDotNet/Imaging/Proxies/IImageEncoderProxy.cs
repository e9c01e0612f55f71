/*
 * Wraps an IImageEncoder whose three operations write a device image as a frame, as a frame
 * thumbnail, or as an encoder-level thumbnail. Each public method runs the proxy's disposal check
 * and forwards its arguments unchanged to InnerRef. The explicit IImageEncoder implementations at
 * the end forward into those public methods, so calls through the interface and through the proxy
 * type share one path.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.Direct2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Reflection;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed unsafe class IImageEncoderProxy
        : ObjectRefProxy<IImageEncoder>
        , IImageEncoder
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageEncoderProxy(IImageEncoder objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Callers holding the proxy type get the null default declared here; calls through
        /// IImageEncoder reach this method via the explicit implementation below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteFrame(
            IDeviceImage image,
            IBitmapFrameEncode frameEncode,
            in ImageParameters? imageParameters = null)
        {
            VerifyNotDisposed();
            // imageParameters is passed by readonly reference and forwarded unchanged, null
            // included.
            InnerRef.WriteFrame(image, frameEncode, in imageParameters);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteFrameThumbnail(
            IDeviceImage image,
            IBitmapFrameEncode frameEncode,
            in ImageParameters? imageParameters = null)
        {
            VerifyNotDisposed();
            InnerRef.WriteFrameThumbnail(image, frameEncode, in imageParameters);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteThumbnail(
            IDeviceImage image,
            IBitmapEncoder encoder,
            in ImageParameters? imageParameters = null)
        {
            VerifyNotDisposed();
            InnerRef.WriteThumbnail(image, encoder, in imageParameters);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// This explicit implementation routes interface calls into the public method, so they go
        /// through its disposal check.
        /// </summary>
        void IImageEncoder.WriteFrame(IDeviceImage image, IBitmapFrameEncode frameEncode, in ImageParameters? imageParameters)
        {
            this.WriteFrame(image, frameEncode, in imageParameters);
        }

        /// <summary>
        /// Same routing for frame thumbnails, into the public WriteFrameThumbnail.
        /// </summary>
        void IImageEncoder.WriteFrameThumbnail(IDeviceImage image, IBitmapFrameEncode frameEncode, in ImageParameters? imageParameters)
        {
            this.WriteFrameThumbnail(image, frameEncode, in imageParameters);
        }

        /// <summary>
        /// Same routing for encoder-level thumbnails, into the public WriteThumbnail.
        /// </summary>
        void IImageEncoder.WriteThumbnail(IDeviceImage image, IBitmapEncoder encoder, in ImageParameters? imageParameters)
        {
            this.WriteThumbnail(image, encoder, in imageParameters);
        }
    }
}
