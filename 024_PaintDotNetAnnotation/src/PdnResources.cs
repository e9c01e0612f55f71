using System.Globalization;
using System.Reflection;
using System.Resources;

namespace PaintDotNet
{
    /// <summary>
    /// Strings and resource streams of the annotation add-on. Strings come from the assembly's
    /// string table when it carries one; a missing key gives null (callers write
    /// <c>GetString(key) ?? ""</c>). Streams come from the assembly's manifest resources; a cursor
    /// the assembly does not carry is served as a blank (fully transparent) cursor.
    /// </summary>
    internal static partial class PdnResources
    {
        private const string stringTableName = "PaintDotNet.Strings";
        private const string resourcePrefix = "PaintDotNet.Resources.";

        private static readonly Assembly assembly = typeof(PdnResources).Assembly;
        private static readonly Lazy<ResourceManager> strings = new Lazy<ResourceManager>(
            () => assembly.GetManifestResourceInfo(stringTableName + ".resources") != null
                ? new ResourceManager(stringTableName, assembly)
                : null);

        /// <summary>The seven cursors the annotation tools load.</summary>
        private static readonly HashSet<string> annotationCursors = new HashSet<string>(StringComparer.Ordinal)
        {
            "Cursors.AnnotationEllipse.cur",
            "Cursors.AnnotationLine.cur",
            "Cursors.AnnotationPencil.cur",
            "Cursors.AnnotationPolyHandle.cur",
            "Cursors.AnnotationRectangle.cur",
            "Cursors.AnnotationResizeHandle.cur",
            "Cursors.AnnotationRotateHandle.cur",
        };

        /// <summary>Returns the string for the key in the current UI culture, or null when it is missing.</summary>
        public static string GetString(string stringName)
        {
            ResourceManager manager = strings.Value;
            if (manager == null)
                return null;

            try
            {
                return manager.GetString(stringName, CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        /// <summary>
        /// Opens a resource by its dotted name (for example "Cursors.AnnotationLine.cur"). Returns
        /// null for an unknown name; the annotation cursors fall back to a blank cursor.
        /// </summary>
        public static Stream GetResourceStream(string resourceName)
        {
            Stream stream = assembly.GetManifestResourceStream(resourcePrefix + resourceName);
            if (stream != null)
                return stream;

            if (annotationCursors.Contains(resourceName))
                return new MemoryStream(CreateBlankCursor(32, 32), writable: false);

            return null;
        }

        /// <summary>
        /// A .cur file holding one monochrome image whose AND mask is all ones, so no pixel is
        /// drawn. The hot spot is the centre.
        /// </summary>
        private static byte[] CreateBlankCursor(int width, int height)
        {
            int stride = ((width + 31) / 32) * 4;
            int maskSize = stride * height;
            int imageSize = 40 + 8 + maskSize + maskSize;

            using MemoryStream ms = new MemoryStream();
            using BinaryWriter w = new BinaryWriter(ms);

            // ICONDIR: reserved, type 2 (cursor), one image
            w.Write((ushort)0);
            w.Write((ushort)2);
            w.Write((ushort)1);

            // ICONDIRENTRY: size, colours, reserved, hot spot, data size and offset
            w.Write((byte)width);
            w.Write((byte)height);
            w.Write((byte)2);
            w.Write((byte)0);
            w.Write((ushort)(width / 2));
            w.Write((ushort)(height / 2));
            w.Write(imageSize);
            w.Write(6 + 16);

            // BITMAPINFOHEADER: the height counts the XOR and AND masks together
            w.Write(40);
            w.Write(width);
            w.Write(height * 2);
            w.Write((ushort)1);
            w.Write((ushort)1);
            w.Write(0);
            w.Write(maskSize * 2);
            w.Write(0);
            w.Write(0);
            w.Write(2);
            w.Write(0);

            // palette: black, white
            w.Write(0x00000000);
            w.Write(0x00FFFFFF);

            // XOR mask all zeros, AND mask all ones (transparent)
            w.Write(new byte[maskSize]);
            byte[] andMask = new byte[maskSize];
            Array.Fill(andMask, (byte)0xFF);
            w.Write(andMask);

            w.Flush();
            return ms.ToArray();
        }
    }
}
