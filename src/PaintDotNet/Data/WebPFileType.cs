/*
 * Exposes the bundled WebP plugin as a file type. The constructor chain wraps the host, loads the
 * plugin's FileType through WebPFileTypeLoader, and hands it to FileTypeProxy under the name WebP.
 */
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.WebP;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed class WebPFileType
        : FileTypeProxy
    {
        public WebPFileType()
            : this(new FileTypeHost())
        {
        }

        internal WebPFileType(IFileTypeHost fileTypeHost)
            : this(new WebPFileTypeLoader(new WebPFileTypeHost(fileTypeHost)))
        {
        }

        private WebPFileType(BundledFileTypeLoader loader)
            : this(loader.GetFileType(), loader.GetPluginSource())
        {
        }

        private WebPFileType(FileType fileType, PluginSource pluginSource)
            : base(fileType, "WebP", CreateOptions(fileType, pluginSource))
        {
        }

        /// <summary>
        /// Copies the plugin's options but moves .webp to the front of both extension lists, adding
        /// it if absent; for example, [.x, .webp] becomes [.webp, .x]. Remove drops only the first
        /// match.
        /// </summary>
        private static FileTypeOptions CreateOptions(FileType fileType, PluginSource pluginSource)
        {
            var loadExtensions = fileType.Options.LoadExtensions.ToList();
            loadExtensions.Remove(".webp");
            loadExtensions.Insert(0, ".webp");

            var saveExtensions = fileType.Options.SaveExtensions.ToList();
            saveExtensions.Remove(".webp");
            saveExtensions.Insert(0, ".webp");

            return fileType.Options with
            {
                LoadExtensions = loadExtensions,
                SaveExtensions = saveExtensions,
            };
        }
    }
}
