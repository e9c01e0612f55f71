using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A document's layer whose pixels are a bitmap of the document's size, in the document's pixel
/// type. It is created empty (all zero: transparent) or with a copy of the given pixels. Reading
/// it gives a source that carries the document's colour context; writing goes through a sink over
/// the whole bitmap.
/// </summary>
internal sealed class FileTypeBitmapLayer<TPixel>
    : FileTypeLayer<TPixel>,
      IFileTypeBitmapLayer<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private ILockedBitmap<TPixel> bitmap;

    public FileTypeBitmapLayer(
        SizeInt32 size,
        IReadOnlyFileTypeDocumentColorContextProvider colorContextProvider)
        : base(size, colorContextProvider)
    {
        this.bitmap = BitmapAllocator.Allocate<TPixel>(size, BitmapAllocationOptions.ZeroFill);
    }

    public FileTypeBitmapLayer(
        RegionPtr<TPixel> region,
        IReadOnlyFileTypeDocumentColorContextProvider colorContextProvider)
        : this(region.Size, colorContextProvider)
    {
        region.CopyTo(this.bitmap.AsRegionPtr());
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.bitmap, disposing);
        base.Dispose(disposing);
    }

    protected override IFileTypeBitmapSource<TPixel> GetBitmapSource()
    {
        using IColorContext colorContext = this.ColorContextProvider.GetColorContext();
        return FileTypeBitmapSource.Create<TPixel>(this.bitmap, colorContext);
    }

    public new IFileTypeBitmapSink<TPixel> GetBitmap()
    {
        using IBitmapLock<TPixel> bitmapLock = this.bitmap.Lock(new RectInt32(Point2Int32.Zero, this.Size), BitmapLockOptions.ReadWrite);
        return new FileTypeBitmapSink<TPixel>(bitmapLock);
    }

    IFileTypeBitmapSink IFileTypeBitmapLayer.GetBitmap() => GetBitmap();

    IBitmap<TPixel> IReadOnlyFileTypeBitmapLayer<TPixel>.GetBitmapInternal() => this.bitmap;

    IBitmap IReadOnlyFileTypeBitmapLayer.GetBitmapInternal() => this.bitmap;
}
