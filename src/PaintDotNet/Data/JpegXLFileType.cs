/*
 * Exposes a file type that a bundled loader supplies, under the name "JPEG XL". The public
 * constructor creates a default host. Each chained constructor wraps it one step further: first in
 * a JPEG XL host, then in a loader, then into the loaded type, its plugin source and adjusted
 * extension lists.
 */
using PaintDotNet.JpegXL;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed class JpegXLFileType
        : FileTypeProxy
    {
        public JpegXLFileType()
            : this(new FileTypeHost())
        {
        }

        internal JpegXLFileType(IFileTypeHost fileTypeHost)
            : this(new JpegXLFileTypeLoader(new JpegXLFileTypeHost(fileTypeHost)))
        {
        }

        private JpegXLFileType(BundledFileTypeLoader loader)
            : this(loader.GetFileType(), loader.GetPluginSource())
        {
        }

        private JpegXLFileType(PaintDotNet.FileType fileType, AppModel.PluginSource pluginSource)
            : base(fileType, "JPEG XL", CreateOptions(fileType, pluginSource))
        { }

        /// <summary>
        /// Returns a copy of the loaded options with ".jxl" first in both extension lists, and adds
        /// it if it was missing. For example [".a", ".jxl"] becomes [".jxl", ".a"]. Remove drops
        /// only the first match, so a duplicate ".jxl" would stay further down the list.
        /// </summary>
        private static FileTypeOptions CreateOptions(PaintDotNet.FileType fileType, AppModel.PluginSource pluginSource)
        {
            var loadExtensions = fileType.Options.LoadExtensions.ToList();
            _ = loadExtensions.Remove(".jxl");
            loadExtensions.Insert(0, ".jxl");

            var saveExtensions = fileType.Options.SaveExtensions.ToList();
            _ = saveExtensions.Remove(".jxl");
            saveExtensions.Insert(0, ".jxl");

            return fileType.Options with
            {
                LoadExtensions = loadExtensions,
                SaveExtensions = saveExtensions
            };
        }
    }
}
