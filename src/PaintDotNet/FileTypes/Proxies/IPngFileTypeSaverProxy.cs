/*
 * Forwards the PNG saver interface to a wrapped saver, running VerifyNotDisposed on the proxy
 * ahead of each call. Save-option creation and saving come in several overloads: PNG-typed and
 * general options, a separate-argument form and a context form. Each one passes its arguments,
 * including a null progress callback, to the matching inner overload unchanged.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IPngFileTypeSaverProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        => new IPngFileTypeSaverProxy((IPngFileTypeSaver)objectRef, proxyOptions);
}

internal sealed class IPngFileTypeSaverProxy
    : ObjectRefProxy<IPngFileTypeSaver>,
      IPngFileTypeSaver
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPngFileTypeSaverProxy(IPngFileTypeSaver objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPngFileTypeSaveOptions CreateDefaultSaveOptions()
    {
        this.VerifyNotDisposed();
        return this.InnerRef.CreateDefaultSaveOptions();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IFileTypeSaveOptions IFileTypeSaver.CreateDefaultSaveOptions()
    {
        this.VerifyNotDisposed();
        // Casting to IFileTypeSaver selects the inner saver's general CreateDefaultSaveOptions,
        // which may be implemented apart from the PNG-typed one above.
        return ((IFileTypeSaver)this.InnerRef).CreateDefaultSaveOptions();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaveOptionsControl CreateSaveOptionsControl()
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateSaveOptionsControl();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaveOptions CreateSaveOptionsForDocument(
        IReadOnlyFileTypeDocument document,
        IFileTypeSaveOptions proposedOptions,
        IReadOnlyFileTypePropertyBag metadataFromLoad)
    {
        this.VerifyNotDisposed();
        // The three arguments go to the inner saver unchanged; the proxy adds nothing but the
        // disposal check.
        return InnerRef.CreateSaveOptionsForDocument(document, proposedOptions, metadataFromLoad);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaveOptions CreateSaveOptionsForDocument(ICreateSaveOptionsForDocumentContext context)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateSaveOptionsForDocument(context);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Save(Stream output, IReadOnlyFileTypeDocument document, IPngFileTypeSaveOptions options,
        ProgressEventHandler? progressCallback = null)
    {
        this.VerifyNotDisposed();
        this.InnerRef.Save(output, document, options, progressCallback);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Save(Stream output, IReadOnlyFileTypeDocument document, IFileTypeSaveOptions options,
        ProgressEventHandler? progressCallback = null)
    {
        this.VerifyNotDisposed();
        // Options typed only as IFileTypeSaveOptions land here and are forwarded to the inner
        // general overload as they are.
        InnerRef.Save(output, document, options, progressCallback);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Save(IFileTypeSaveContext context)
    {
        this.VerifyNotDisposed();
        InnerRef.Save(context);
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

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
