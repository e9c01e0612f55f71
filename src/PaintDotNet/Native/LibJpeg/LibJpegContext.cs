/*
 * Owns a native libjpeg cinfo pointer and frees it at most once on disposal, with each subclass
 * choosing the matching destroy call.
 */
namespace PaintDotNet.Native.LibJpeg;

internal abstract class LibJpegContext
    : NativeLibraryContext
{
    private protected abstract void DestroyStruct(nint cinfoPtr);

    public nint CinfoPtr { get; private set; }

    private protected LibJpegContext(nint cinfoPtr)
        : base()
    {
        this.CinfoPtr = cinfoPtr;
    }

    protected override void Dispose(bool disposing)
    {
        // Zeroing the pointer after DestroyStruct makes a second Dispose skip the native call;
        // this runs whether disposing is true or false.
        if (this.CinfoPtr != 0)
        {
            this.DestroyStruct(CinfoPtr);
            this.CinfoPtr = 0;
        }

        base.Dispose(disposing);
    }
}
