using PaintDotNet.Rendering;
using System.Drawing;

namespace PaintDotNet.Gdi;

/// <summary>
/// What a GDI paint is given: the device context to draw into and the part of the control that
/// needs drawing. As an IDeviceContext it serves the system's drawing helpers too.
/// </summary>
public interface IGdiPaintContext
    : IDeviceContext
{
    nint Hdc { get; }

    RectInt32 UpdateRect { get; }
}
