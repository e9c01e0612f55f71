/*
 * Wraps an IJpegFileTypeSaver in a proxy that checks its own disposal state before forwarding each
 * member to the wrapped saver. The factory casts a general IObjectRef to the saver interface to
 * build it. Both the JPEG-typed members and the general IFileTypeSaver members pass through,
 * including two Save overloads that differ only in the options type. Option objects, controls and
 * results come back from the inner saver unwrapped.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IJpegFileTypeSaverProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef is not a JPEG saver.
        return new IJpegFileTypeSaverProxy ((IJpegFileTypeSaver)objectRef, proxyOptions);
    }
}

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable RS0026 // Published API should not have optional parameters
internal sealed class IJpegFileTypeSaverProxy
    : ObjectRefProxy <IJpegFileTypeSaver>
    , IJpegFileTypeSaver
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IJpegFileTypeSaverProxy (IJpegFileTypeSaver objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // The inner saver is checked when the proxy is created, so a disposed saver is rejected
        // before any save.
        objectRef.VerifyNotDisposed ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IJpegFileTypeSaveOptions CreateDefaultSaveOptions ()
    {
        VerifyNotDisposed ();
        return this.InnerRef.CreateDefaultSaveOptions ();
    }

    /// <summary>
    /// This Save takes JPEG-specific options. C# picks it over the general overload below when the
    /// options argument is statically IJpegFileTypeSaveOptions, and both overloads pass
    /// progressCallback through, null included.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void Save (Stream output, IReadOnlyFileTypeDocument document, IJpegFileTypeSaveOptions options, ProgressEventHandler? progressCallback = null)
    {
        VerifyNotDisposed ();
        this.InnerRef.Save (output, document, options, progressCallback);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void Save (IFileTypeSaveContext context)
    {
        VerifyNotDisposed ();
        // The context overload forwards the whole context, and the inner saver reads stream,
        // document and options from it.
        InnerRef.Save (context);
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
    /// The inner object is cast so that its explicit general implementation runs, and the result is
    /// typed as general save options rather than JPEG ones.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    IFileTypeSaveOptions IFileTypeSaver.CreateDefaultSaveOptions ()
    {
        VerifyNotDisposed ();
        return ((IFileTypeSaver)this.InnerRef).CreateDefaultSaveOptions ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaveOptionsControl CreateSaveOptionsControl ()
    {
        VerifyNotDisposed ();
        return InnerRef.CreateSaveOptionsControl ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaveOptions CreateSaveOptionsForDocument (IReadOnlyFileTypeDocument document, IFileTypeSaveOptions proposedOptions, IReadOnlyFileTypePropertyBag? metadataFromLoad)
    {
        VerifyNotDisposed ();
        // metadataFromLoad may be null, and the null is passed on unchanged for the inner saver to
        // handle.
        return InnerRef.CreateSaveOptionsForDocument (document, proposedOptions, metadataFromLoad);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaveOptions CreateSaveOptionsForDocument (ICreateSaveOptionsForDocumentContext context)
    {
        VerifyNotDisposed ();
        // The context form of CreateSaveOptionsForDocument forwards in the same way.
        return InnerRef.CreateSaveOptionsForDocument (context);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void Save (Stream output, IReadOnlyFileTypeDocument document, IFileTypeSaveOptions options, ProgressEventHandler? progressCallback = null)
    {
        VerifyNotDisposed ();
        // The general Save accepts any IFileTypeSaveOptions, and whether a given options object
        // suits JPEG is decided by the inner saver.
        InnerRef.Save (output, document, options, progressCallback);
    }

    /// <summary>
    /// The Obsolete error flag makes direct calls a compile error.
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
