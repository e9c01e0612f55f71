using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Globalization;

namespace PaintDotNet.Controls;

/// <summary>
/// What the move tools ask of the workspace about its selection: the status text of its bounds
/// (with the selection's icon), and whether the canvas draws its outline (hidden while the pixels
/// being moved are drawn in its place).
/// </summary>
internal partial class DocumentWorkspace
{
    /// <summary>
    /// The selection's bounds as the status bar shows them (top left, then size) and the
    /// selection's icon; both null when nothing is selected.
    /// </summary>
    public void GetLatestSelectionInfo(out string? text, out ScaledResource<System.Drawing.Image>? image)
    {
        if (this.Selection.IsEmpty)
        {
            text = null;
            image = null;
            return;
        }

        RectInt32 bounds = this.Selection.GetBounds();
        string format = PdnResources.GetString("StatusBar.SelectionInfo.Format") ?? "{0}, {1}, {2} × {3}";
        text = string.Format(CultureInfo.CurrentCulture, format, bounds.X, bounds.Y, bounds.Width, bounds.Height);
        image = UIImageResource.Get("Icons.SelectionIcon").ScaledImage;
    }

    public bool EnableSelectionOutline
    {
        get => this.DocumentCanvas.SelectionCanvasLayer.IsVisible;
        set => this.DocumentCanvas.SelectionCanvasLayer.IsVisible = value;
    }
}
