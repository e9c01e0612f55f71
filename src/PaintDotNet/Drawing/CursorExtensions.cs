/*
 * Renders a cursor into a GDI+ bitmap of the cursor's size, then builds a new cursor from that
 * bitmap at the original hot spot, so the result is a single flat image.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PaintDotNet.SystemLayer;
namespace PaintDotNet.Drawing;

internal static class CursorExtensions
{
    public static Bitmap ToGdipBitmap(this Cursor cursor, PixelFormat pixelFormat = PixelFormat.Format32bppArgb)
    {
        Size cursorSize = cursor.Size;
        Bitmap renderedResult = new(cursorSize.Width, cursorSize.Height, pixelFormat);

        using Graphics g = Graphics.FromImage(renderedResult);
        // Clearing first gives any pixel the cursor does not draw zero alpha.
        g.Clear(Color.Transparent);
        cursor.Draw(g, new Rectangle(0, 0, cursorSize.Width, cursorSize.Height));

        return renderedResult;
    }

    public static Cursor Flatten(this Cursor cursor, PixelFormat pixelFormat = PixelFormat.Format32bppArgb)
    {
        using Bitmap bitmap = cursor.ToGdipBitmap(pixelFormat);
        return CustomCursor.Create(bitmap, cursor.HotSpot.X, cursor.HotSpot.Y).WinFormsCursor;
    }
}
