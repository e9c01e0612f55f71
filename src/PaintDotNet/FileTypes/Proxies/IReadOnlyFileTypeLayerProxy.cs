/*
 * Exposes a single read-only layer through a proxy, along with the factory that builds it from an
 * IObjectRef. Each property and GetBitmap check that the proxy is not disposed and then return the
 * inner layer's value. The Metadata object and the bitmap source are returned directly, without a
 * proxy around them.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IReadOnlyFileTypeLayerProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy? CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef is not an IReadOnlyFileTypeLayer.
        return new IReadOnlyFileTypeLayerProxy(
            (IReadOnlyFileTypeLayer)objectRef,
            proxyOptions
        );
    }
}

internal sealed class IReadOnlyFileTypeLayerProxy :
    ObjectRefProxy<IReadOnlyFileTypeLayer>,
    IReadOnlyFileTypeLayer
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyFileTypeLayerProxy(IReadOnlyFileTypeLayer objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped layer once at construction; the proxy is checked on each later
        // access.
        objectRef.VerifyNotDisposed();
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

    public IReadOnlyFileTypeLayerMetadata Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Returns the inner layer's metadata object itself, so calls on it bypass this proxy's
            // disposal check.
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
    }

    public string NameRaw
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.NameRaw;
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

    public bool Visible
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Visible;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeBitmapSource GetBitmap()
    {
        VerifyNotDisposed();
        // The bitmap source comes from the inner layer, and this proxy does not wrap it or manage
        // its lifetime.
        return InnerRef.GetBitmap();
    }

    // IInternalImpl

    [Obsolete(ObsoleteMessages.InternalForPdnAssemblyOnly, true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // The method is marked obsolete as an error, so direct calls do not compile; the body
        // checks disposal and then forwards to the inner layer through a cast.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
