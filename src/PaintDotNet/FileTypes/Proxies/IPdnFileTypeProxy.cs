/*
 * Wraps an IPdnFileType in a proxy that checks it has not been disposed before forwarding each
 * member to the wrapped object. Unlike the other file-type proxies, it has two CreateLoader
 * methods: the public one returns the wrapped object's IPdnFileTypeLoader, and an explicit
 * IFileType.CreateLoader serves callers that hold the proxy as a plain IFileType. The factory
 * casts the incoming reference to IPdnFileType before building the proxy.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IPdnFileTypeProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IPdnFileTypeProxy((IPdnFileType)objectRef, proxyOptions);
    }
}

internal sealed class IPdnFileTypeProxy
    : ObjectRefProxy<IPdnFileType>,
      IPdnFileType
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPdnFileTypeProxy(IPdnFileType objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // As in the other proxies, this check is on the wrapped object and follows the base
        // constructor.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPdnFileTypeLoader CreateLoader()
    {
        VerifyNotDisposed();

        return InnerRef.CreateLoader();
    }

    public IFileTypeHost Host
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Host;
        }
    }

    public IFileTypeInfo Info
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Info;
        }
    }

    public bool IsBuiltIn
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IsBuiltIn;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IFileTypeLoader IFileType.CreateLoader()
    {
        VerifyNotDisposed();

        // Casting to IFileType sends the call to the wrapped object's IFileType.CreateLoader
        // rather than its public IPdnFileTypeLoader overload, so the inner object's own explicit
        // implementation, if it has one, is used.
        return ((IFileType)InnerRef).CreateLoader();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaver CreateSaver()
    {
        VerifyNotDisposed();

        return InnerRef.CreateSaver();
    }

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
