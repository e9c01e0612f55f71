/*
 * Wraps an image encoder so that each call first runs the proxy's VerifyNotDisposed check and then
 * forwards to the inner encoder. Frame creation, metadata access, the setters and Commit all pass
 * their arguments and results through untouched. Any order the encoder needs among Initialize, the
 * setters, CreateNewFrame and Commit is therefore enforced by the inner encoder, not here.
 */
using PaintDotNet.ComponentModel;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBitmapEncoderProxy
    : ObjectRefProxy<IBitmapEncoder>,
    IBitmapEncoder
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapEncoderProxy(
        IBitmapEncoder objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This runs after the base constructor and checks the wrapped encoder once; later members
        // check only the proxy.
        objectRef.VerifyNotDisposed();
    }

    public ContainerFormat ContainerFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ContainerFormat;
        }
    }

    public IBitmapEncoderInfo EncoderInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.EncoderInfo;
        }
    }

    public IMetadataQueryWriter Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Metadata;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Commit()
    {
        VerifyNotDisposed();
        // The proxy tracks no state here, so a repeated or early Commit reaches the inner encoder
        // as it is.
        InnerRef.Commit();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapFrameEncode CreateNewFrame(out IPropertyBag2 encoderOptions)
    {
        VerifyNotDisposed();
        // The inner call fills the out parameter directly. The caller receives the inner encoder's
        // option bag and the frame it returns, and neither is wrapped.
        return InnerRef.CreateNewFrame(out encoderOptions);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Initialize(Stream stream)
    {
        VerifyNotDisposed();
        InnerRef.Initialize(stream);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetColorContexts(ReadOnlySpan<IColorContext> colorContexts)
    {
        VerifyNotDisposed();
        // The span is passed straight through, so an empty span reaches the inner encoder
        // unchanged.
        InnerRef.SetColorContexts(colorContexts);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetPalette(IPalette palette)
    {
        VerifyNotDisposed();
        InnerRef.SetPalette(palette);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetPreview(IBitmapSource preview)
    {
        VerifyNotDisposed();
        InnerRef.SetPreview(preview);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetThumbnail(IBitmapSource thumbnail)
    {
        VerifyNotDisposed();
        InnerRef.SetThumbnail(thumbnail);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
