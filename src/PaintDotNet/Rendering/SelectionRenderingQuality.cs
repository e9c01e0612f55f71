namespace PaintDotNet.Rendering;

/// <summary>
/// How the selection's outline is turned into a clipping mask: with hard pixel edges, or with
/// antialiased (partly covered) edge pixels. Tools keep it in their changes, and a masked bitmap
/// on the clipboard keeps the quality its mask geometry was made with.
/// </summary>
public enum SelectionRenderingQuality
{
    /// <summary>Each pixel is either inside the selection or outside it.</summary>
    Aliased,

    /// <summary>Pixels on the outline are covered in part, by how much of them lies inside.</summary>
    Antialiased
}
