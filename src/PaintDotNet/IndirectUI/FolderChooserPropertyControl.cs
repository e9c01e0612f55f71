/*
 * Lets the user pick a folder for a string property with the standard folder browser dialog. The
 * dialog starts in the current path when that path is an existing folder, and otherwise in the
 * user's personal folder. Only an OK result replaces the path text, which the base class then
 * passes to the property.
 */
using PaintDotNet.Resources;
using PaintDotNet.Shell;
using PaintDotNet.PropertySystem;
using System.IO;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(StringProperty), PropertyControlType.FolderChooser)]
    internal sealed class FolderChooserPropertyControl
        : FileSystemPropertyControl
    {
        public FolderChooserPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
        }

        protected override void OnBrowseButtonClicked()
        {
            using var fbd = new FolderBrowserDialog();
            fbd.InitialDirectory = Directory.Exists(PathText) ? PathText : ShellUtil.GetVirtualPath(VirtualFolderName.Personal, true);

            var result = fbd.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                var path = fbd.SelectedPath;

                PathText = path;
            }
        }

        protected override string OnGetBrowseButtonToolTip()
        {
            return PdnResources.GetString("FolderChooserControl.SelectFolder");
        }
    }
}
