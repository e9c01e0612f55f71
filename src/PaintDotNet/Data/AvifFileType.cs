/*
 * Wraps the bundled AVIF file type plugin in a proxy shown as "AV1 (AVIF)". The public constructor
 * makes a default host, the internal one wraps that host in AvifFileTypeHost and builds the
 * loader, and the private ones pull the plugin's file type and source from that loader.
 * CreateOptions copies the plugin's options with ".avif" moved to the front of both extension
 * lists.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Avif;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed class AvifFileType
        : FileTypeProxy
    {
        public AvifFileType()
            : this(new FileTypeHost())
        {
        }

        internal AvifFileType(IFileTypeHost fileTypeHost)
            : this(new AvifFileTypeLoader(new AvifFileTypeHost(fileTypeHost)))
        {
        }

        private AvifFileType(BundledFileTypeLoader loader)
            : this(loader.GetFileType(), loader.GetPluginSource())
        {
        }

        private AvifFileType(FileType fileType, PluginSource pluginSource)
            : base(fileType, "AV1 (AVIF)", CreateOptions(fileType, pluginSource))
        {
        }

        private static FileTypeOptions CreateOptions(FileType fileType, PluginSource pluginSource)
        {
            List<string> avifLoadExts = fileType
                .Options
                .LoadExtensions
                .ToList();

            // Remove drops only the first ".avif", and Insert adds it even if it was absent, so
            // [".heif", ".avif"] becomes [".avif", ".heif"].
            avifLoadExts.Remove(".avif");
            avifLoadExts.Insert(0, ".avif"); // important that this is the first extension!

            List<string> avifSaveExts = fileType
                .Options
                .SaveExtensions
                .ToList();

            avifSaveExts.Remove(".avif");
            avifSaveExts.Insert(0, ".avif"); // important that this is the first extension!

            // The with expression copies every other option unchanged.
            FileTypeOptions options = fileType.Options with
            {
                LoadExtensions = avifLoadExts,
                SaveExtensions = avifSaveExts
            };

            return options;
        }
    }
}
