/*
 * Holds an ICONINFO and frees its two GDI bitmaps on Dispose.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal struct SafeICONINFO
        : IDisposable
    {
        public ICONINFO value;

        public void Dispose()
        {
            // Each bitmap is deleted only if set and is then reset to NULL, so a second Dispose
            // does nothing; DeleteObject's result is ignored.
            if (value.hbmMask != HBITMAP.NULL)
            {
                _ = Windows.DeleteObject((HGDIOBJ)value.hbmMask);
                value.hbmMask = HBITMAP.NULL;
            }

            if (value.hbmColor != HBITMAP.NULL)
            {
                _ = Windows.DeleteObject((HGDIOBJ)value.hbmColor);
                value.hbmColor = HBITMAP.NULL;
            }
        }
    }
}
