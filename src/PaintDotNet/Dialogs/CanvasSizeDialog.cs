/*
 * Canvas-size variant of the shared image size dialog: selects the canvas-size mode in the base
 * and sets its own title and icon.
 */
using PaintDotNet.Resources;
using System.Text;

namespace PaintDotNet.Dialogs
{
    internal sealed class CanvasSizeDialog
        : ImageSizeDialog
    {
        public CanvasSizeDialog()
            : base(ImageSizeDialogType.ImageCanvasSize)
        {
            Text = PdnResources.GetString("CanvasSizeDialog.Text");
            Icon = UIImageResource.Get("Icons.MenuImageCanvasSizeIcon").TryCreateIcon();
        }
    }
}
