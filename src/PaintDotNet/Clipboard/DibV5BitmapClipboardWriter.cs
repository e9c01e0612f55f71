/*
 * Writes a Bitmap to the clipboard as a DIBv5 entry by forwarding to ClipboardTransactionUtil.
 */
using PaintDotNet.SystemLayer;
using PaintDotNet.SystemLayer.Clipboard;
using System.Drawing;
using System.Drawing.Imaging;

namespace PaintDotNet.Clipboard;

internal sealed class DibV5BitmapClipboardWriter
    : ClipboardWriterImpl<Bitmap>
{
    public DibV5BitmapClipboardWriter(
        IClipboardTransaction transaction)
        : base(transaction)
    {
    }

    /// <summary>
    /// Callers can ask by format and size alone, before any Bitmap exists; OnCanAddData reuses this
    /// with the bitmap's own values.
    /// </summary>
    public bool CanAddData(PixelFormat pixelFormat, int width, int height)
    {
        return ClipboardTransactionUtil.CanAddDibV5(this.Transaction, pixelFormat, width, height);
    }

    protected override bool OnCanAddData(Bitmap data)
    {
        return CanAddData(data.PixelFormat, data.Width, data.Height);
    }

    protected override void OnAddData(Bitmap data)
    {
        ClipboardTransactionUtil.AddDibV5(this.Transaction, data);
    }
}
