/*
 * Forwards the PNG loader interface to a wrapped loader, running VerifyNotDisposed on the proxy
 * before each member. IPngFileTypeLoaderProxyFactory builds the proxy from a general object
 * reference, and the two Load overloads pass the stream or load context through unchanged.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IPngFileTypeLoaderProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        => new IPngFileTypeLoaderProxy((IPngFileTypeLoader)objectRef, proxyOptions);
}

internal sealed class IPngFileTypeLoaderProxy
    : ObjectRefProxy<IPngFileTypeLoader>,
      IPngFileTypeLoader
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPngFileTypeLoaderProxy(IPngFileTypeLoader objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped loader itself once, after the base constructor has taken the
        // reference.
        objectRef.VerifyNotDisposed();
    }

    public IFileType FileType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.FileType;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeDocument Load(Stream input)
    {
        this.VerifyNotDisposed();
        // The document comes back as the inner loader returned it; this method does not wrap it in
        // a proxy.
        return InnerRef.Load(input);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeDocument Load(IFileTypeLoadContext context)
    {
        this.VerifyNotDisposed();
        return InnerRef.Load(context);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
