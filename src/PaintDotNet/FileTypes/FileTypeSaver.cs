using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Monitor = System.Threading.Monitor;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Represents a configuration for saving to a file with a specific file system location. Create an instance
/// from <see cref="IFileType.CreateSaver"/> to instrument saving a <see cref="FileTypeDocument"/>. Derive from
/// this class to create a saver for a custom file type.
/// </summary>
public abstract class FileTypeSaver
    : RefTrackedObject
    , IFileTypeSaver
{
    private IFileType fileType;
    /// <summary>
    /// Set before OnSave runs, so even a failed save uses up this saver.
    /// </summary>
    private bool hasSaved;

    protected FileTypeSaver(IFileType fileType)
    {
        // Holds its own reference to the file type, which is released in Dispose.
        this.fileType = fileType.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.fileType, disposing);

        base.Dispose(disposing);
    }

    internal IFileType FileType => this.fileType;
    IFileType IFileTypeSaver.FileType => this.FileType;

    protected IFileTypeInfo Info => this.fileType.Info;
    protected IFileTypeServiceProvider Services => this.fileType.Host.Services;

    /// <summary>
    /// Creates an instance of <see cref="FileTypeSaveOptions"/> that is ready to be used to invoke
    /// <see cref="Save(Stream, IReadOnlyFileTypeDocument, IFileTypeSaveOptions, ProgressEventHandler?)"/>.
    /// </summary>
    /// <remarks>
    /// If <see cref="FileTypeInfoOptionCommon.IsSavingConfigurable"/> is false then an instance of
    /// <see cref="EmptyFileTypeSaveOptions"/> is returned. Otherwise, you must override
    /// <see cref="OnCreateDefaultSaveOptions"/> and create a derived instance of <see cref="FileTypeSaveOptions"/>.
    /// </remarks>
    public IFileTypeSaveOptions CreateDefaultSaveOptions()
    {
        IFileTypeSaveOptions retVal = OnCreateDefaultSaveOptions();

        // Every options object must derive from FileTypeSaveOptions, so its serialization and
        // Clone contract is guaranteed.
        if (retVal is not FileTypeSaveOptions)
        {
            throw new InvalidOperationException("The options object must derive from FileTypeSaveOptions");
        }

        return retVal;
    }

    /// <summary>
    /// Creates an instance of <see cref="FileTypeSaveOptions"/> that is ready to be used to invoke
    /// <see cref="Save(Stream, IReadOnlyFileTypeDocument, IFileTypeSaveOptions, ProgressEventHandler?)"/>.
    /// </summary>
    protected virtual IFileTypeSaveOptions OnCreateDefaultSaveOptions()
    {
        // Formats with configurable saving must override this. Only non-configurable formats get
        // the empty default.
        if (Info.IsSavingConfigurable)
        {
            throw new NotImplementedException(
                "This method must be implemented if the FileType supports configurable saving");
        }
        else
        {
            return new EmptyFileTypeSaveOptions();
        }
    }

    /// <summary>
    /// Creates an instance of <see cref="FileTypeSaveOptions"/>, based on a document and, optionally, an instance
    /// of <see cref="FileTypeSaveOptions"/> that the caller is proposing be used. If the file type does not allow
    /// configurable saving then no <paramref name="proposedOptions"/> will be given, and the return value will
    /// be <see cref="EmptyFileTypeSaveOptions"/>.
    /// </summary>
    /// <param name="document">The document that will be used in the save operation.</param>
    /// <param name="proposedOptions">The options to use as the basis for the returned object.</param>
    /// <param name="metadataFromLoad">
    /// Any metadata obtained while loading the document. If the document is a newly created document and was not
    /// loaded from a file, then all values will be <see langword="null"/>.
    /// </param>
    public IFileTypeSaveOptions CreateSaveOptionsForDocument(
        IReadOnlyFileTypeDocument document,
        IFileTypeSaveOptions? proposedOptions,
        IReadOnlyFileTypePropertyBag? metadataFromLoad)
    {
        using var context = new CreateSaveOptionsForDocumentContext(
            document,
            proposedOptions,
            metadataFromLoad);

        return CreateSaveOptionsForDocument(context);
    }

    internal IFileTypeSaveOptions CreateSaveOptionsForDocument(ICreateSaveOptionsForDocumentContext context)
    {
        var retVal = OnCreateSaveOptionsForDocument(context);

        if (retVal is not FileTypeSaveOptions)
        {
            throw new InvalidOperationException("The options object must derive from FileTypeSaveOptions");
        }

        return retVal;
    }

    IFileTypeSaveOptions IFileTypeSaver.CreateSaveOptionsForDocument(ICreateSaveOptionsForDocumentContext context)
        => this.CreateSaveOptionsForDocument(context);

    /// <summary>
    /// Creates an instance of <see cref="FileTypeSaveOptions"/> based on a document and, optionally, an instance
    /// of <see cref="FileTypeSaveOptions"/> that the caller is proposing be used. If the FileType does not allow
    /// configurable saving then no proposedOptions will be given. In that case, the passed-in document is capable
    /// of being saved by this FileType; and the returned object is used in a call to Save().
    /// </summary>
    /// <param name="context">
    /// Provides information about the document that will be saved, and the options the caller is proposing.
    /// </param>
    protected virtual IFileTypeSaveOptions OnCreateSaveOptionsForDocument(ICreateSaveOptionsForDocumentContext context)
    {
        // By default the proposed options are used unchanged. For non-configurable types this can
        // be null, which the check in CreateSaveOptionsForDocument then rejects.
        return context.ProposedOptions;
    }

    /// <summary>
    /// Creates a user control that can edit a <see cref="FileTypeSaveOptions"/> object.
    /// </summary>
    public IFileTypeSaveOptionsControl CreateSaveOptionsControl()
    {
        if (!this.Info.IsSavingConfigurable)
        {
            throw new InvalidOperationException("This FileType's saving is not configurable");
        }

        var retVal = OnCreateSaveOptionsControl();

        if (retVal is not FileTypeSaveOptionsControl)
        {
            throw new InvalidOperationException("The control must derive from FileTypeSaveOptionsControl");
        }

        return retVal;
    }

    private sealed class EmptyFileTypeSaveOptionsControl
        : FileTypeSaveOptionsControl;

    /// <summary>
    /// Creates a user control that can edit a <see cref="FileTypeSaveOptions"/> object.
    /// </summary>
    /// <remarks>
    /// Only called if <see cref="FileTypeInfoOptionCommon.IsSavingConfigurable"/> is true.
    /// </remarks>
    protected virtual IFileTypeSaveOptionsControl OnCreateSaveOptionsControl()
    {
        // The base version is only reachable if an override calls it, because
        // CreateSaveOptionsControl throws first when saving is not configurable.
        if (Info.IsSavingConfigurable)
        {
            throw new NotImplementedException(
                "This method must be implemented if the FileType supports configurable saving");
        }
        else
        {
            return new EmptyFileTypeSaveOptionsControl();
        }
    }

    public void Save(
        Stream output,
        IReadOnlyFileTypeDocument document,
        IFileTypeSaveOptions options,
        ProgressEventHandler? progressCallback = null)
    {
        using var context = new FileTypeSaveContext(
            output,
            document,
            options,
            progressCallback);

        Save(context);
    }

    void IFileTypeSaver.Save(IFileTypeSaveContext context)
    {
        Save(context);
    }

    internal void Save(IFileTypeSaveContext context)
    {
        using var scope = Systrace.BeginEvent(GetType().FullName.NotNull("GetType().FullName") + ".Save");

        // Checked before hasSaved is set, so a rejected empty document leaves the saver still
        // usable.
        if (context.Document.Layers.Count < 1)
        {
            throw new ArgumentException("The document must have at least 1 layer");
        }

        // A saver runs only once. Create a new saver for each save.
        if (this.hasSaved)
        {
            throw new InvalidOperationException("A IFileTypeSaver may only be used once");
        }

        this.hasSaved = true;

        // A single-layer document, or a format that stores layers, is saved as-is through a
        // read-only view, so OnSave cannot change the caller's document.
        if (this.Info.SupportsSavingLayers || (context.Document.Layers.Count <= 1))
        {
            using (var readOnlyDocument = context.Document.AsReadOnly())
            {
                using var readOnlyContext = new FileTypeSaveContext(
                    context.Output,
                    readOnlyDocument,
                    context.Options,
                    context.ProgressCallback);

                OnSave(readOnlyContext);
            }
        }
        else
        {
            // Multi-layer document and layerless format: the layers are combined into a new
            // one-layer document with the same size, pixel format, metadata and color context.
            IFileTypeDocument flattenedDocument;

            using (var _ = Systrace.BeginEvent("Flatten"))
            {
                flattenedDocument = context.Document.Factory.CreateDocument(
                    context.Document.Size,
                    context.Document.PixelFormat);

                flattenedDocument.Metadata.ReplaceFrom(context.Document.Metadata);

                using var colorContext = context.Document.GetColorContext();
                flattenedDocument.SetColorContext(colorContext);

                using var flattenedLayer = flattenedDocument.CreateBitmapLayer();

                using (var flattenedBitmap = flattenedLayer.GetBitmap())
                {
                    // The composite is requested in the flattened document's pixel format, so the
                    // copy needs no conversion.
                    using var flattenSource = context.Document.GetCompositeBitmap(flattenedDocument.PixelFormat);

                    flattenSource.CopyPixelsParallel(flattenedBitmap, TilingStrategy.UsageBased, maxDegreeOfParallelism: 7);
                }

                // The layer is added only after its pixels are filled.
                flattenedDocument.Layers.Add(flattenedLayer);
            }

            using var readOnlyDocument = flattenedDocument.AsReadOnly();

            using var readOnlyContext = new FileTypeSaveContext(
                context.Output,
                readOnlyDocument,
                context.Options,
                context.ProgressCallback);

            OnSave(readOnlyContext);
            // Disposed only after OnSave returns, because the read-only view reads this document.
            // If OnSave throws, this call is skipped.
            flattenedDocument.Dispose();
        }
    }

    protected abstract void OnSave(IFileTypeSaveContext context);
}
