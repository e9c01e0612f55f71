/*
 * Puts an IBmpFileType behind a proxy. CreateProxy in the factory casts the object reference to
 * IBmpFileType and builds the proxy with the given options. Each property and method then checks
 * that the proxy is not disposed before it forwards to the wrapped object. The loader and saver it
 * hands out are the wrapped object's own, not new proxies.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IBmpFileTypeProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // An object reference that does not implement IBmpFileType makes this cast throw
        // InvalidCastException.
        return new IBmpFileTypeProxy((IBmpFileType)objectRef, proxyOptions);
    }
}

internal sealed class IBmpFileTypeProxy
    : ObjectRefProxy<IBmpFileType>,
      IBmpFileType
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBmpFileTypeProxy(IBmpFileType objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs on the wrapped object, after the base constructor, not on the proxy being built.
        objectRef.VerifyNotDisposed();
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
    public IFileTypeLoader CreateLoader()
    {
        VerifyNotDisposed();

        return InnerRef.CreateLoader();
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
        // Reaches the wrapped object's explicit IInternalImpl member through a cast, after the
        // same disposal check.
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
