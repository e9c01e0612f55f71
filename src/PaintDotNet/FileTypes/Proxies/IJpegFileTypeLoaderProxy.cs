/*
 * Wraps an IJpegFileTypeLoader in a proxy that checks its own disposal state before forwarding
 * each member to the wrapped loader. The factory casts a general IObjectRef to the loader
 * interface to build it. This proxy has no events, so it derives from the plain ObjectRefProxy
 * base rather than the event-tracking one.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IJpegFileTypeLoaderProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef is not a JPEG loader.
        return new IJpegFileTypeLoaderProxy ((IJpegFileTypeLoader)objectRef, proxyOptions);
    }
}

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable RS0026 // Published API should not have optional parameters
internal sealed class IJpegFileTypeLoaderProxy
    : ObjectRefProxy <IJpegFileTypeLoader>
    , IJpegFileTypeLoader
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IJpegFileTypeLoaderProxy (IJpegFileTypeLoader objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // The inner loader is checked at construction, so a disposed loader never gets a proxy.
        objectRef.VerifyNotDisposed ();
    }

    public IFileType FileType
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.FileType;
        }
    }

    /// <summary>
    /// The stream goes to the inner loader as is, and the returned document is the inner object's
    /// result, not wrapped here.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeDocument Load (Stream input)
    {
        VerifyNotDisposed ();
        return InnerRef.Load (input);
    }

    /// <summary>
    /// The overload taking a load context forwards in the same way as the stream overload.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeDocument Load (IFileTypeLoadContext context)
    {
        VerifyNotDisposed ();
        return InnerRef.Load (context);
    }

    /// <summary>
    /// The Obsolete error flag makes direct calls fail to compile.
    /// </summary>
    [Obsolete ("", true)]
    void IInternalImpl.InternalImplementationOnly ()
    {
        VerifyNotDisposed ();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly ();
    }
}
#pragma warning restore IDE0060 // Remove unused parameter
#pragma warning restore RS0026 // Published API should not have optional parameters
