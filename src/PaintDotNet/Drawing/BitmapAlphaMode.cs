namespace PaintDotNet.Drawing;

/// <summary>
/// How the alpha channel of a GDI+ bitmap made over pixel memory is to be read: as premultiplied
/// alpha (the pixels of a surface, typically), as straight alpha (a GDI+ bitmap's own ARGB), or
/// not at all (the pixels are taken as opaque RGB).
/// </summary>
public enum BitmapAlphaMode
{
    Premultiplied = 1,
    Straight = 2,
    Ignore = 3
}
