/*
 * Wraps a PNG file type so that creating its loader or saver and reading Host, Info and IsBuiltIn
 * all pass the proxy's VerifyNotDisposed check before reaching the wrapped object. Each factory
 * method exists twice: a public PNG-typed version and an explicit IFileType version that casts the
 * inner reference, so callers holding either interface type get the same check.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IPngFileTypeProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        => new IPngFileTypeProxy((IPngFileType)objectRef, proxyOptions);
}

internal sealed class IPngFileTypeProxy
    : ObjectRefProxy<IPngFileType>,
      IPngFileType
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPngFileTypeProxy(IPngFileType objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPngFileTypeLoader CreateLoader()
    {
        this.VerifyNotDisposed();
        // The loader is returned as the inner file type produced it; this proxy does not wrap it
        // itself.
        return this.InnerRef.CreateLoader();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IFileTypeLoader IFileType.CreateLoader()
    {
        this.VerifyNotDisposed();
        // The cast to IFileType makes the inner object's own IFileType.CreateLoader run, which can
        // be a separate explicit implementation from the PNG-typed one.
        return ((IFileType)this.InnerRef).CreateLoader();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPngFileTypeSaver CreateSaver()
    {
        this.VerifyNotDisposed();
        return this.InnerRef.CreateSaver();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IFileTypeSaver IFileType.CreateSaver()
    {
        this.VerifyNotDisposed();
        return ((IFileType)this.InnerRef).CreateSaver();
    }

    public IFileTypeHost Host
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Host;
        }
    }

    public IFileTypeInfo Info
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Info;
        }
    }

    public bool IsBuiltIn
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.IsBuiltIn;
        }
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
