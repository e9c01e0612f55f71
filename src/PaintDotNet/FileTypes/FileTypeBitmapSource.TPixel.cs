/*
 * Wraps a pixel source as a file-type bitmap source, together with an optional color context and
 * the profile built from it. Pixel copies go straight to the wrapped source. Lock goes through
 * CreateLock, which obtains a lock once, caches it in sourceLock and gives each caller its own
 * reference to it. Dispose frees the source, the cached lock and both color objects.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

internal class FileTypeBitmapSource<TPixel>
    : BitmapSourceBase<TPixel>, IFileTypeBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IBitmapSource<TPixel> source;

    private IBitmapLock<TPixel>? sourceLock;
    private IColorContext? colorContext;
    private IColorProfile? colorProfile;

    public FileTypeBitmapSource(
        IBitmapSource<TPixel> source,
        IColorContext? colorContext)
        : base(source.Size)
    {
        this.source = source.CreateRefT();
        this.colorContext = colorContext.CreateRef();
        // TryCreate may give null, so ColorProfile can be null even when a context was supplied.
        this.colorProfile = PaintDotNet.Imaging.ColorProfile.TryCreate(this.colorContext);
    }

    protected override void Dispose(bool disposing)
    {
        disposing.Free(ref this.source);
        disposing.Free(ref this.sourceLock);
        disposing.Free(ref this.colorContext);
        disposing.Free(ref this.colorProfile);
        base.Dispose(disposing);
    }

    public IColorContext? ColorContext => this.colorContext;

    public IColorProfile? ColorProfile => this.colorProfile;

    protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        => this.source.CopyPixels(dst, srcOffset);

    public IFileTypeBitmapLock<TPixel> Lock()
    {
        using var bitmapLock = this.CreateLock();
        return new FileTypeBitmapLock<TPixel>(this, bitmapLock);
    }

    IFileTypeBitmapLock IFileTypeBitmapSource.Lock() => this.Lock();

    /// <summary>
    /// Tries, in order, the cached lock, then the source itself if it already is a lock, then a
    /// read lock on the source if it is a bitmap, and last a copy of the source made by
    /// BitmapAllocator. Whichever wins is stored in sourceLock, so every later call takes the first
    /// branch.
    /// </summary>
    private IBitmapLock<TPixel> CreateLock()
    {
        if (this.sourceLock is not null)
        {
            return this.sourceLock.CreateRefT();
        }

        var sourceLock = this.source.TryCreateRef<IBitmapLock<TPixel>>();
        if (sourceLock is not null)
        {
            this.sourceLock = sourceLock;
            return sourceLock.CreateRefT();
        }

        using var srcBitmap = this.source.TryCreateRef<IBitmap<TPixel>>();
        if (srcBitmap is not null)
        {
            this.sourceLock = srcBitmap.Lock(BitmapLockOptions.Read);
            return this.sourceLock.CreateRefT();
        }

        var newBitmap = BitmapAllocator.Copy(this.source);
        this.sourceLock = newBitmap;
        return newBitmap.CreateRef<IBitmapLock<TPixel>>();
    }

    void IInternalImpl.InternalImplementationOnly()
    {
        throw new NotSupportedException();
    }
}
