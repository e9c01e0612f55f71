/*
 * Wraps an IAvifFileType in a proxy that forwards each member to the wrapped object after checking
 * that the proxy has not been disposed. The factory is the entry point: CreateProxy casts the
 * incoming object reference to IAvifFileType and builds the proxy with the given options. Loaders
 * and savers are returned from the wrapped object as they are, without being wrapped here.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IAvifFileTypeProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when the reference does not implement
        // IAvifFileType.
        return new IAvifFileTypeProxy((IAvifFileType)objectRef, proxyOptions);
    }
}

internal sealed class IAvifFileTypeProxy
    : ObjectRefProxy<IAvifFileType>,
      IAvifFileType
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAvifFileTypeProxy(IAvifFileType objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped object rather than the proxy, and runs only after the base
        // constructor has finished.
        objectRef.VerifyNotDisposed();
    }

    public IFileTypeHost Host
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The check comes before InnerRef is read, which is the order every member below also
            // uses.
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
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
