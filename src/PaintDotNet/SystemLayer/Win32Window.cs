/*
 * Presents a raw window handle as an IWin32Window, holding a caller-supplied container object
 * alongside it.
 */
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer;

internal sealed class Win32Window
    : IWin32Window
{
    private readonly nint handle;
    private readonly object container;

    public nint Handle => this.handle;

    public Win32Window(nint handle, object container)
    {
        this.handle = handle;
        this.container = container;
    }
}
