using System;
using System.Threading;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Base of the file types: a name, the options that say which extensions it loads and saves and
/// what its saver can do, and the host that gives it services. Derived classes make the loader and
/// the saver.
/// </summary>
public abstract class FileType
    : RefTrackedObject,
      IFileType
{
    private readonly IFileTypeHost host;
    private readonly string name;
    private readonly FileTypeOptions options;
    private IFileTypeInfo? info;

    protected FileType(IFileTypeHost host, string name, FileTypeOptions options)
    {
        ArgumentNullException.ThrowIfNull(host);
        ArgumentNullException.ThrowIfNull(name);
        ArgumentNullException.ThrowIfNull(options);

        this.host = host;
        this.name = name;
        this.options = options;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Interlocked.Exchange(ref this.info, null)?.Dispose();
        }

        base.Dispose(disposing);
    }

    public string Name => this.name;

    public FileTypeOptions Options => this.options;

    /// <summary>
    /// The description of this file type, made on first use and kept; callers do not dispose it.
    /// </summary>
    public IFileTypeInfo Info
    {
        get
        {
            IFileTypeInfo? current = Volatile.Read(ref this.info);
            if (current is not null)
            {
                return current;
            }

            FileTypeInfo newInfo = new FileTypeInfo(this);
            current = Interlocked.CompareExchange(ref this.info, newInfo, null);
            if (current is null)
            {
                return newInfo;
            }

            newInfo.Dispose();
            return current;
        }
    }

    /// <summary>
    /// Whether the file type comes with the program; the built-in file types say so.
    /// </summary>
    internal virtual bool IsBuiltIn => false;

    bool IFileType.IsBuiltIn => this.IsBuiltIn;

    internal IFileTypeHost Host => this.host;

    IFileTypeHost IFileType.Host => this.Host;

    /// <summary>
    /// A new loader on each call.
    /// </summary>
    public IFileTypeLoader CreateLoader()
    {
        VerifyNotDisposed();
        return OnCreateLoader();
    }

    /// <summary>
    /// A new saver on each call.
    /// </summary>
    public IFileTypeSaver CreateSaver()
    {
        VerifyNotDisposed();
        return OnCreateSaver();
    }

    /// <summary>
    /// The default throws, so only file types that load need to override this.
    /// </summary>
    protected virtual IFileTypeLoader OnCreateLoader()
    {
        throw new NotSupportedException($"The {this.name} file type cannot load");
    }

    /// <summary>
    /// The default throws, so only file types that save need to override this.
    /// </summary>
    protected virtual IFileTypeSaver OnCreateSaver()
    {
        throw new NotSupportedException($"The {this.name} file type cannot save");
    }
}
