/*
 * Reading a file-type loader's FileType or loading a document through it first runs the proxy's
 * VerifyNotDisposed and then forwards to InnerRef.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeLoaderProxy
    : ObjectRefProxy<IFileTypeLoader>, IFileTypeLoader
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeLoaderProxy(
        IFileTypeLoader objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped loader is checked once at construction; later calls check the proxy instead.
        objectRef.VerifyNotDisposed();
    }

    public IFileType FileType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.FileType;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeDocument Load(Stream input)
    {
        VerifyNotDisposed();
        // The stream and the returned document pass through untouched. The proxy neither reads
        // from input nor wraps the result.
        return InnerRef.Load(input);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeDocument Load(IFileTypeLoadContext context)
    {
        VerifyNotDisposed();
        return InnerRef.Load(context);
    }

    //---- IInternalImpl

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
