/*
 * Acquires an image from a scanner or camera and opens it as a new untitled document.
 * OnPerformAction first asks the acquisition interface whether scanning is possible and stops
 * after a message if not. It then scans into a randomly named .bmp in the temp folder under a wait
 * cursor and branches on the result. Only Success passes the file to OpenAsNewDocument, which
 * copies the pixels into a one-layer document. The temp file is deleted afterwards on every path.
 */
using PaintDotNet.Controls;
using PaintDotNet.Resources;
using PaintDotNet.SystemLayer;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Actions;

internal sealed partial class AcquireFromScannerOrCameraAction
{
    /// <summary>
    /// Takes a picture from a scanner or camera (through Windows Image Acquisition) into a
    /// temporary file and opens it as a new, untitled document. A busy device or a missing one is
    /// reported; a cancelled dialog does nothing.
    /// </summary>
    protected override void OnPerformAction(AppWorkspace appWorkspace)
    {
        IWiaInterface wia = new SystemLayer.Interop.Wia();
        Exception? unavailable = wia.CheckForScanning();

        if (unavailable is not null)
        {
            // The resource string wins; the exception's own message is shown only when the lookup
            // returns null.
            MessageBox.Show(
                appWorkspace,
                PdnResources.GetString("AcquireImageAction.NoScanner") ?? unavailable.Message,
                PdnInfo.BareProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
            return;
        }

        // GetRandomFileName already carries an extension, which ChangeExtension replaces, so
        // "abc.xyz" becomes "abc.bmp". Nothing is created here; Scan writes the file.
        string tempFile = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), ".bmp"));

        try
        {
            ScanResult result;

            // The using block restores the cursor even if Scan throws.
            using (new WaitCursorChanger(appWorkspace))
            {
                result = wia.Scan(appWorkspace, tempFile);
            }

            switch (result)
            {
                case ScanResult.Success:
                    OpenAsNewDocument(appWorkspace, tempFile);
                    break;

                case ScanResult.DeviceBusy:
                    MessageBox.Show(
                        appWorkspace,
                        PdnResources.GetString("AcquireImageAction.DeviceBusy") ?? "The scanner or camera is busy.",
                        PdnInfo.BareProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    break;

                // A cancelled scan and any unlisted result end without a message.
                case ScanResult.UserCancelled:
                default:
                    break;
            }
        }
        finally
        {
            // Runs even when Scan or the open step throws; the Exists check covers a scan that
            // wrote no file.
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }
        }
    }

    private static void OpenAsNewDocument(AppWorkspace appWorkspace, string imageFile)
    {
        Surface surface;

        // Disposing the image right after the copy releases the file that Image.FromFile keeps
        // open, so the delete in the caller's finally can succeed.
        using (Image image = Image.FromFile(imageFile))
        {
            surface = Surface.CopyFromGdipImage(image);
        }

        // The document takes its size from the copied surface, so it matches the scanned image
        // exactly.
        Document document = new(surface.Width, surface.Height);
        BitmapLayer layer = new(surface, true)
        {
            Name = PdnResources.GetString("Layer.Background.Name") ?? "Background"
        };

        document.Layers.Add(layer);
        DocumentWorkspace docWorkspace = appWorkspace.AddNewDocumentWorkspace();
        docWorkspace.Document = document;
        // The image's only file is about to be deleted, so the new document is marked as having
        // unsaved changes.
        document.Dirty = true;
    }
}
