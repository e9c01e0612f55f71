using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.Resources;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    /// <summary>
    /// When an opened image carries its own colour profile, asks whether to convert it from that
    /// profile to sRGB (ApplyEmbeddedColorProfileHistoryFunction, one undoable step).
    /// </summary>
    private void OfferEmbeddedColorProfile(DocumentWorkspace docWorkspace)
    {
        if (docWorkspace.Document is not Document document || !ApplyEmbeddedColorProfileHistoryFunction.CanExecute(document))
        {
            return;
        }

        DialogResult answer = MessageBox.Show(
            this,
            PdnResources.GetString("ApplyEmbeddedColorProfile.Prompt")
                ?? "This image has an embedded color profile. Convert it from that profile to sRGB?",
            PdnInfo.BareProductName,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);

        if (answer == DialogResult.Yes)
        {
            docWorkspace.ApplyFunction(new ApplyEmbeddedColorProfileHistoryFunction());
        }
    }
}
