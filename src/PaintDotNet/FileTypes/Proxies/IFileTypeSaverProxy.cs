/*
 * A file-type saver is wrapped so that reading its FileType, creating save options or their
 * control, and saving each run the proxy's VerifyNotDisposed before forwarding to InnerRef.
 * CreateSaveOptionsForDocument and Save each come in two forms: one takes separate arguments and
 * the other a single context object. Each form forwards to its own counterpart on the inner saver,
 * with nothing converted between them.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeSaverProxy
    : ObjectRefProxy<IFileTypeSaver>, IFileTypeSaver
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaverProxy(
        IFileTypeSaver objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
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
    public IFileTypeSaveOptions CreateDefaultSaveOptions()
    {
        VerifyNotDisposed();
        return InnerRef.CreateDefaultSaveOptions();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaveOptionsControl CreateSaveOptionsControl()
    {
        VerifyNotDisposed();
        // The control is returned as the inner saver creates it, not wrapped in a proxy.
        return InnerRef.CreateSaveOptionsControl();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaveOptions CreateSaveOptionsForDocument(
        IReadOnlyFileTypeDocument document,
        IFileTypeSaveOptions proposedOptions,
        IReadOnlyFileTypePropertyBag metadataFromLoad)
    {
        VerifyNotDisposed();
        // The proposedOptions and metadataFromLoad arguments are forwarded untouched; the proxy
        // builds nothing from them itself.
        return InnerRef.CreateSaveOptionsForDocument(document, proposedOptions, metadataFromLoad);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeSaveOptions CreateSaveOptionsForDocument(ICreateSaveOptionsForDocumentContext context)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSaveOptionsForDocument(context);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Save(
        Stream output,
        IReadOnlyFileTypeDocument document,
        IFileTypeSaveOptions options,
        ProgressEventHandler? progressCallback = null)
    {
        VerifyNotDisposed();
        // A null progressCallback, which is the default, is passed on as null rather than replaced
        // with an empty handler.
        InnerRef.Save(output, document, options, progressCallback);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Save(IFileTypeSaveContext context)
    {
        VerifyNotDisposed();
        InnerRef.Save(context);
    }

    //---- IInternalImpl

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
