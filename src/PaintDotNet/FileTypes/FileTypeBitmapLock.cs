using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The lock that a file-type bitmap source or sink hands out: it forwards to the lock it was made
/// with, and holds a reference to the bitmap that owns the memory, so the buffer stays valid until
/// this lock is disposed even where the caller drops the bitmap first.
/// </summary>
internal sealed class FileTypeBitmapLock<TPixel>
    : RefTrackedObject,
      IFileTypeBitmapLock<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IObjectRef? owner;
    private IBitmapLock<TPixel>? bitmapLock;

    public FileTypeBitmapLock(IObjectRef owner, IBitmapLock<TPixel> bitmapLock)
    {
        this.owner = owner.CreateRef();
        this.bitmapLock = (IBitmapLock<TPixel>)bitmapLock.CreateRef(typeof(IBitmapLock<TPixel>));
    }

    protected override void Dispose(bool disposing)
    {
        // The lock goes first: the memory it points at belongs to the owner.
        DisposableUtil.Free(ref this.bitmapLock, disposing);
        DisposableUtil.Free(ref this.owner, disposing);
        base.Dispose(disposing);
    }

    private IBitmapLock<TPixel> Inner => this.bitmapLock ?? throw new System.ObjectDisposedException(nameof(FileTypeBitmapLock<TPixel>));

    public unsafe TPixel* Buffer => this.Inner.Buffer;

    unsafe void* IBitmapLock.Buffer => this.Inner.Buffer;

    public int BufferStride => this.Inner.BufferStride;

    public nuint BufferSize => this.Inner.BufferSize;

    public SizeInt32 Size => this.Inner.Size;

    public PixelFormat PixelFormat => default(TPixel).PixelFormat;

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
