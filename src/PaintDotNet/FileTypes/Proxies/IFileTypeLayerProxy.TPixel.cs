/*
 * Each property, setter and GetBitmap call on a pixel-typed file-type layer first runs the proxy's
 * VerifyNotDisposed and then forwards to InnerRef. Writable IFileTypeLayer<TPixel> members forward
 * directly. IReadOnlyFileTypeLayer members are implemented explicitly and cast InnerRef to that
 * interface. Results such as bitmaps and metadata come back as the inner layer gives them, with no
 * new proxies around them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeLayerProxy<
    TPixel>
    : ObjectRefProxy<IFileTypeLayer<TPixel>>, IFileTypeLayer<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeLayerProxy(
        IFileTypeLayer<TPixel> objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped layer is checked once, after the base constructor has run. Every later
        // member checks the proxy instead.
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
            InnerRef.BlendMode = value;
        }
    }

    public IFileTypeLayerMetadata Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Metadata;
        }
    }

    public string Name
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // This goes through the writable interface's Name. The read-only Name further down is
            // routed separately, so the inner layer may answer it from a different member.
            return InnerRef.Name;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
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
            // The proxy does no range check, so a value such as 2.5 reaches the inner layer's
            // setter as given.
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeBitmapSource<TPixel> GetBitmap()
    {
        VerifyNotDisposed();
        return InnerRef.GetBitmap();
    }

    //---- IReadOnlyFileTypeLayer implementation

    LayerBlendMode IReadOnlyFileTypeLayer.BlendMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The cast reaches the inner layer's IReadOnlyFileTypeLayer implementation. This
            // matters when the inner type implements that interface explicitly, with members
            // distinct from its writable ones.
            return ((IReadOnlyFileTypeLayer)InnerRef).BlendMode;
        }
    }

    IReadOnlyFileTypeLayerMetadata IReadOnlyFileTypeLayer.Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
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
            // NameRaw is public and has no writable counterpart, so it forwards without any cast.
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
    IFileTypeBitmapSource IReadOnlyFileTypeLayer.GetBitmap()
    {
        VerifyNotDisposed();
        // This returns the non-generic IFileTypeBitmapSource that the read-only interface
        // declares, not the TPixel-typed one.
        return ((IReadOnlyFileTypeLayer)InnerRef).GetBitmap();
    }

    //---- IInternalImpl

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // The attribute makes any direct call to this member a compile error. The forwarding call
        // below still compiles because it sits inside an obsolete member.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
