using PaintDotNet.Controls;
using PaintDotNet.FileTypes;
using System.Windows.Forms;

namespace PaintDotNet;

/// <summary>
/// Opening and saving go through the file types (the built-in ones and the plugins'): the
/// workspace's LoadHandler and SaveHandler read and write with DocumentFileTypeIO.
/// </summary>
internal sealed partial class MainForm
{
    partial void SetUpFileTypes()
    {
        FileTypes.IFileTypesService fileTypes = FileTypesCollection.Instance;
        this.AppWorkspace.LoadHandler = path =>
        {
            FileTypesCollection.Instance.EnsureInitialized();

            try
            {
                return DocumentFileTypeIO.Load(fileTypes, path);
            }
            catch (Exception ex) when (ex is ArgumentException or KeyNotFoundException)
            {
                // No extension, or none that a file type opens: the window shows it as a file it
                // does not support.
                throw new NotSupportedException(ex.Message, ex);
            }
        };

        this.AppWorkspace.SaveHandler = (docWorkspace, path) =>
        {
            Document? document = docWorkspace.Document;
            if (document is null)
            {
                return false;
            }

            try
            {
                FileTypesCollection.Instance.EnsureInitialized();
                DocumentFileTypeIO.Save(fileTypes, document, path);
                return true;
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException or KeyNotFoundException or NotSupportedException)
            {
                MessageBox.Show(this, $"{path}\n\n{ex.Message}", PdnInfo.BareProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        };
    }
}
