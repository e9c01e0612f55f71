/*
 * Wraps an IJpegFileType in a proxy that checks its own disposal state before forwarding each
 * member to the wrapped file type. The factory casts a general IObjectRef to the JPEG file type
 * interface. The typed CreateLoader and CreateSaver and their explicit IFileType counterparts all
 * reach the inner object, so callers through either interface get whatever it returns. There are
 * no events, so the plain ObjectRefProxy base is used.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IJpegFileTypeProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException for objects that are not a JPEG file type.
        return new IJpegFileTypeProxy ((IJpegFileType)objectRef, proxyOptions);
    }
}

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable RS0026 // Published API should not have optional parameters
internal sealed class IJpegFileTypeProxy
    : ObjectRefProxy <IJpegFileType>
    , IJpegFileType
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IJpegFileTypeProxy (IJpegFileType objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // The inner file type is checked at construction, so a disposed one is rejected up front.
        objectRef.VerifyNotDisposed ();
    }

    /// <summary>
    /// The loader comes straight from the inner object, and this proxy does not wrap it.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IJpegFileTypeLoader CreateLoader ()
    {
        VerifyNotDisposed ();
        return this.InnerRef.CreateLoader ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IJpegFileTypeSaver CreateSaver ()
    {
        VerifyNotDisposed ();
        return this.InnerRef.CreateSaver ();
    }

    public IFileTypeHost Host
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.Host;
        }
    }

    public IFileTypeInfo Info
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.Info;
        }
    }

    public bool IsBuiltIn
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.IsBuiltIn;
        }
    }

    /// <summary>
    /// The inner object is cast to IFileType so that its own explicit implementation of the general
    /// CreateLoader is called, which can differ from the typed method.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    IFileTypeLoader IFileType.CreateLoader ()
    {
        VerifyNotDisposed ();
        return ((IFileType)this.InnerRef).CreateLoader ();
    }

    /// <summary>
    /// CreateSaver works the same way: the cast routes the call to the inner object's IFileType
    /// implementation.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    IFileTypeSaver IFileType.CreateSaver ()
    {
        VerifyNotDisposed ();
        return ((IFileType)this.InnerRef).CreateSaver ();
    }

    /// <summary>
    /// The Obsolete error flag blocks direct calls at compile time.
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
