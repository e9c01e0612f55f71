using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.FileTypes
{
    partial class JpegXRFileType
    {
        /// <summary>
        /// The extension lists come from the imaging codec of JPEG XR; a machine without its
        /// decoder (or encoder) lists no extensions to load (or to save). Built once and frozen,
        /// so every instance shares them. Made on first use rather than by a field initializer:
        /// it reads the availability probe, whose initializer stands in the other part of the
        /// class, and initializers in different parts run in no set order.
        /// </summary>
        private static FileTypeOptions? options;

        private static FileTypeOptions GetFileTypeOptions()
        {
            return options ??= CreateFileTypeOptions().ToFrozen();
        }

        private static FileTypeOptions CreateFileTypeOptions()
        {
            return FileTypeOptions.Create() with
            {
                LoadExtensions = IsDecoderAvailable
                    ? WicHelpers.GetLoadExtensions(ContainerFormats.JpegXR, VendorIDs.Microsoft)
                    : Array.Empty<string>(),
                SaveExtensions = IsEncoderAvailable
                    ? WicHelpers.GetSaveExtensions(ContainerFormats.JpegXR, VendorIDs.Microsoft)
                    : Array.Empty<string>(),
                IsSavingConfigurable = true
            };
        }

        public JpegXRFileType(IFileTypeHost host)
            : base(host, "JPEG XR", GetFileTypeOptions())
        {
        }
    }
}
