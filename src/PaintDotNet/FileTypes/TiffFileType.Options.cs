using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes
{
    partial class TiffFileType
    {
        /// <summary>
        /// The extension lists come from the imaging codec of TIFF (the vendor that the loader and
        /// saver prefer), so they can differ between machines. Built once and frozen, so every
        /// instance shares them.
        /// </summary>
        private static readonly FileTypeOptions options = CreateFileTypeOptions().ToFrozen();

        private static FileTypeOptions CreateFileTypeOptions()
        {
            return FileTypeOptions.Create() with
            {
                LoadExtensions = WicHelpers.GetLoadExtensions(ContainerFormats.Tiff, VendorIDs.Microsoft),
                SaveExtensions = WicHelpers.GetSaveExtensions(ContainerFormats.Tiff, VendorIDs.Microsoft),
                IsSavingConfigurable = true
            };
        }

        public TiffFileType(IFileTypeHost host)
            : base(host, "TIFF", options)
        {
        }
    }
}
