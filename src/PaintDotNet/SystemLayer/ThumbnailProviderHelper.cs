/*
 * Answers a thumbnail request. The request data (file type name, a COM IStream address, the
 * maximum edge length, and addresses for the output bitmap handle and alpha type) comes either
 * from one space-separated string or from separate arguments. The COM stream is exposed to callers
 * as a read-only .NET Stream. SetResult turns an image into a 32-bit top-down DIB section and
 * writes its handle and the ARGB alpha type through the caller's pointers. Dispose releases the
 * COM wrapper.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer;

internal sealed unsafe class ThumbnailProviderHelper
    : Disposable
{
    private readonly string fileTypeTypeName;
    private readonly nint pComStreamPtr;
    private readonly int cx;
    private readonly nint* phbmp;
    private readonly uint* pdwAlpha;

    private object? comStreamObj;
    private System.Runtime.InteropServices.ComTypes.IStream? comStream;
    private ReadOnlyComStreamWrapper? stream;

    private bool resultWasSet;

    public string FileTypeTypeName => fileTypeTypeName;

    public Stream Stream => stream!;

    public int MaxEdgeLength => cx;

    public bool ResultWasSet => resultWasSet;

    public ThumbnailProviderHelper(string allArgs)
    {
        // Expects at least five tokens in this order: type name, stream address, max edge,
        // bitmap-out address, alpha-out address; addresses are decimal text.
        string[] args = allArgs.Split(' ');
        this.fileTypeTypeName = args[0];
        this.pComStreamPtr = (nint)ulong.Parse(args[1], CultureInfo.InvariantCulture);
        this.cx = (int)uint.Parse(args[2], CultureInfo.InvariantCulture);
        this.phbmp = (nint*)(nint)ulong.Parse(args[3], CultureInfo.InvariantCulture);
        this.pdwAlpha = (uint*)(nint)ulong.Parse(args[4], CultureInfo.InvariantCulture);
        Initialize();
    }

    public ThumbnailProviderHelper(string fileTypeTypeName, nint pComStreamPtr, int cx, nint* phbmp, uint* pdwAlpha)
    {
        this.fileTypeTypeName = fileTypeTypeName;
        this.pComStreamPtr = pComStreamPtr;
        this.cx = cx;
        this.phbmp = phbmp;
        this.pdwAlpha = pdwAlpha;
        Initialize();
    }

    [MemberNotNull(nameof(comStreamObj))]
    [MemberNotNull(nameof(comStream))]
    [MemberNotNull(nameof(stream))]
    private void Initialize()
    {
        // GetUniqueObjectForIUnknown creates a wrapper that no other code shares, so the
        // FinalReleaseComObject call in Dispose affects only this helper.
        this.comStreamObj = Marshal.GetUniqueObjectForIUnknown(pComStreamPtr);
        this.comStream = (System.Runtime.InteropServices.ComTypes.IStream)this.comStreamObj;
        this.stream = new ReadOnlyComStreamWrapper(comStream);
    }

    protected override void Dispose(bool disposing)
    {
        this.stream = null;
        this.comStream = null;
        // The COM release happens only on explicit disposal, not from a finalizer.
        if (disposing && this.comStreamObj is not null)
        {
            Marshal.FinalReleaseComObject(this.comStreamObj);
            this.comStreamObj = null;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Reuses the source if it is already BGRA32, otherwise converts it, then fills a new DIB
    /// section and hands ownership of it to the caller.
    /// </summary>
    public void SetResult(IImagingFactory wicFactory, IBitmapSource source)
    {
        using IBitmapSource<ColorBgra32> temp = source.CreateRefOrFormatConverter<ColorBgra32>();
        SizeInt32 size = temp.Size;
        // A negative biHeight makes the DIB top-down, so its row order matches the order
        // CopyPixels writes.
        BITMAPINFO bitmapInfo = new()
        {
            bmiHeader = new()
            {
                biSize = (uint)sizeof(BITMAPINFOHEADER),
                biWidth = size.Width,
                biHeight = -size.Height,
                biPlanes = 1,
                biBitCount = 32,
                biCompression = TerraFX.Interop.Windows.Windows.BI_RGB,
            },
        };

        TerraFX.Interop.Windows.HBITMAP hbitmap = HBITMAP.NULL;

        try
        {
            void* pBits = null;
            hbitmap = TerraFX.Interop.Windows.Windows.CreateDIBSection(HDC.NULL, &bitmapInfo, TerraFX.Interop.Windows.Windows.DIB_RGB_COLORS, &pBits, HANDLE.NULL, 0);
            if (hbitmap == HBITMAP.NULL)
            {
                int lastWin32Error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error($"{nameof(TerraFX.Interop.Windows.Windows.CreateDIBSection)} returned {nameof(HBITMAP.NULL)}", lastWin32Error);
            }

            // Stride is width times 4 bytes; for example, 256×256 gives 1024-byte rows and a
            // 262144-byte buffer, and checked throws rather than wrapping on overflow.
            temp.CopyPixels(pBits, size.width * 4, checked((uint)(size.width * size.height * 4)));

            *this.pdwAlpha = (uint)WTS_ALPHATYPE.WTSAT_ARGB;
            *this.phbmp = (nint)hbitmap;
            this.resultWasSet = true;

            // Clearing the local hands ownership to the caller through phbmp, so the finally block
            // keeps the handle.
            hbitmap = HBITMAP.NULL;
        }
        finally
        {
            // Reached only when the DIB was created but a later step threw; the orphaned handle is
            // deleted.
            if (hbitmap != HBITMAP.NULL)
            {
                TerraFX.Interop.Windows.Windows.DeleteObject((HGDIOBJ)hbitmap);
                hbitmap = HBITMAP.NULL;
            }
        }
    }
}
