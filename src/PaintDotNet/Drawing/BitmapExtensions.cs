/*
 * Wraps the raw HICON from GDI+ Bitmap.GetHicon in a SafeIconHandle, passing true so the wrapper
 * owns it.
 */
using PaintDotNet.Gdi;
using System;
using System.Drawing;

namespace PaintDotNet.Drawing;

internal static class BitmapExtensions
{
    internal static SafeIconHandle GetHiconSafe(this Bitmap bitmap)
    {
        IntPtr hicon = bitmap.GetHicon();
        return new SafeIconHandle(hicon, true);
    }
}
