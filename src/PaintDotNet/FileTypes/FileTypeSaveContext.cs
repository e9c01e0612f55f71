/*
 * Holds everything one save needs: the output stream, the document, the options and a progress
 * callback. The generic base exposes Options with the derived options type. The sealed class fixes
 * that type to IFileTypeSaveOptions for FileTypeSaver.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeSaveContext(
    Stream output,
    IReadOnlyFileTypeDocument document,
    IFileTypeSaveOptions options,
    ProgressEventHandler progressCallback)
    : FileTypeSaveContext<IFileTypeSaveOptions>(
        output,
        document,
        options,
        progressCallback)
{
}

internal abstract class FileTypeSaveContext<TSaveOptions>
    : Disposable
    , IFileTypeSaveContext
    , IInternalImpl
    
    where TSaveOptions : class, IFileTypeSaveOptions
{
    private IReadOnlyFileTypeDocument document;

    protected FileTypeSaveContext(
        Stream output,
        IReadOnlyFileTypeDocument document,
        TSaveOptions options,
        ProgressEventHandler progressCallback)
    {
        // progressCallback is left out of the checks because null is allowed and is replaced
        // below.
        Validate.Begin()
            .IsNotNull(output)
            .IsNotNull(document)
            .IsNotNull(options)
            .Check();

        this.Output = output;
        // The context holds its own reference, obtained with CreateRef, and releases it in
        // Dispose.
        this.document = document.CreateRef();
        this.Options = options;
        // A null callback becomes a no-op, so savers can invoke ProgressCallback without a null
        // check.
        this.ProgressCallback = progressCallback ?? ((s, e) => { });
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.document, disposing);

        base.Dispose(disposing);
    }

    public Stream Output { get; }

    public IReadOnlyFileTypeDocument Document => this.document;

    public TSaveOptions Options { get; }

    IFileTypeSaveOptions IFileTypeSaveContext.Options => Options;

    public ProgressEventHandler ProgressCallback { get; }
}
