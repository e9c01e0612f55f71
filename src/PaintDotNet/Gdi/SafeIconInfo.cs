/*
 * Holds an ICONINFO and owns its mask and color bitmaps. On Dispose it deletes each non-null
 * bitmap and then clears it, so a second Dispose does nothing.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

/// <summary>
/// Wraps an ICONINFO struct.
/// </summary>
internal struct SafeICONINFO
    : IDisposable
{
    public ICONINFO value;

    public void Dispose()
    {
        if (this.value.hbmMask != HBITMAP.NULL)
        {
            _ = Windows.DeleteObject(this.value.hbmMask);
            this.value.hbmMask = HBITMAP.NULL;
        }

        if (this.value.hbmColor != HBITMAP.NULL)
        {
            _ = Windows.DeleteObject(this.value.hbmColor);
            this.value.hbmColor = HBITMAP.NULL;
        }
    }
}
