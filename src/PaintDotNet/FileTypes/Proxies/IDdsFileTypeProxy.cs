/*
 * Exposes an IDdsFileType through a proxy whose members first verify that the proxy has not been
 * disposed and then delegate to InnerRef. The factory's CreateProxy casts the incoming IObjectRef
 * to IDdsFileType and builds the proxy from it and the options. CreateLoader and CreateSaver pass
 * the wrapped object's results straight through, without wrapping them.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IDdsFileTypeProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // InvalidCastException is thrown here if the reference is not an IDdsFileType.
        return new IDdsFileTypeProxy((IDdsFileType)objectRef, proxyOptions);
    }
}

internal sealed class IDdsFileTypeProxy
    : ObjectRefProxy<IDdsFileType>,
      IDdsFileType
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDdsFileTypeProxy(IDdsFileType objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The disposal check here targets the wrapped object, not the new proxy, and follows the
        // base constructor.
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
        // Checking before the call keeps a disposed proxy from reaching InnerRef.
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
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
