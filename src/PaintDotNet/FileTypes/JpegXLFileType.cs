/*
 * Exposes JPEG XL as a file type whose codec lives in a separately bundled assembly. The public
 * constructor wraps the host so the bundle receives JPEG XL string services. It then loads the
 * bundle, takes the inner file type it provides and passes that to the base under the name "JPEG
 * XL". The options come from the inner type's own info, reordered so that ".jxl" leads both
 * extension lists.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using System.Xml.XPath;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;
using PaintDotNet.Drawing;
using PaintDotNet.Effects.Data;
using PaintDotNet.FileTypes.Classic;
using PaintDotNet.FileTypes.JpegXL;
using PaintDotNet.Framework;
using PaintDotNet.Framework.Resources;
using PaintDotNet.Framework.Resources.ZipResources;
using PaintDotNet.Fundamentals;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.JpegXL;
using PaintDotNet.ManagedCodecs;
using PaintDotNet.PropertySystem;
using PaintDotNet.Settings;
using static PaintDotNet.Diagnostics.Systrace;
using PaintDotNet.SystrackEvents;
using PaintDotNet.UI;
using PaintDotNet.Windows;
#nullable enable

namespace PaintDotNet.FileTypes
{
    internal sealed class JpegXLFileType
        : BundledFileType<JpegXLFileType>, IJpegXLFileType
    {
        /// <summary>
        /// Chains through the private constructors: the bundle collection is created first, then
        /// asked for its file type, and only that inner type reaches the base.
        /// </summary>
        internal JpegXLFileType(IFileTypeHost host)
            : this(new BundledFileTypeCollection(new JpegXLFileTypeHost(host), "JpegXLFileType", "JpegXLFileType.dll"))
        {
        }

        private JpegXLFileType(BundledFileTypeCollection loader)
            : this(loader.CreateFileType())
        {
        }

        private JpegXLFileType(IFileType innerFileType)
            : base(innerFileType, "JPEG XL", CreateOptions(innerFileType.Info))
        {
        }

        /// <summary>
        /// Copies the inner type's options and changes only the two extension lists; Remove then
        /// Insert moves ".jxl" to index 0, or adds it if it is missing.
        /// </summary>
        private static FileTypeOptions CreateOptions(IFileTypeInfo info)
        {
            var loadExtensions = info.LoadExtensions.ToList();
            loadExtensions.Remove(".jxl");
            loadExtensions.Insert(0, ".jxl");

            var saveExtensions = info.SaveExtensions.ToList();
            saveExtensions.Remove(".jxl");
            saveExtensions.Insert(0, ".jxl");

            var options = info
                .CreateFileTypeOptions() with
            {
                LoadExtensions = loadExtensions,
                SaveExtensions = saveExtensions
            };

            return options;
        }
    }
}
