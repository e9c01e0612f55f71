/*
 * Wraps an IBitmapEncoder and implements that same interface by forwarding each property read and
 * method call to InnerRef, the wrapped reference kept by the ObjectRefProxy base, adding no checks
 * or state of its own. BitmapEncoderProxyFactory builds it from an IObjectRef, and the proxy
 * options go unchanged to the base constructor. Since nothing is buffered or validated here, any
 * call order the encoder needs and any failure come from the wrapped object.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies
{
    public class BitmapEncoderProxy
        : ObjectRefProxy<IBitmapEncoder>, IBitmapEncoder
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitmapEncoderProxy(IBitmapEncoder objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public ContainerFormat ContainerFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.ContainerFormat;
        }

        public IBitmapEncoderInfo EncoderInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.EncoderInfo;
        }

        public IMetadataQueryWriter Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Metadata;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Commit() => InnerRef.Commit();

        /// <summary>
        /// The out parameter is filled by the inner call, and this method adds no wrapping of its
        /// own to the returned frame or the option bag.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapFrameEncode CreateNewFrame(
            out IPropertyBag2 encoderOptions) => InnerRef.CreateNewFrame(out encoderOptions);

        /// <summary>
        /// No range check on startIndex and length happens here; they go through with the list
        /// exactly as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetColorContexts(
            IReadOnlyList<IColorContext> colorContexts,
            int startIndex,
            int length) => InnerRef.SetColorContexts(colorContexts, startIndex, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPalette(IPalette palette) => InnerRef.SetPalette(palette);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPreview(IBitmapSource preview) => InnerRef.SetPreview(preview);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetThumbnail(IBitmapSource thumbnail) => InnerRef.SetThumbnail(thumbnail);
    }
}
