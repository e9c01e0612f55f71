/*
 * Holds one recent-file entry: its path, a scaled thumbnail resource and the thumbnail style. Each
 * is set once by the constructor and is read-only afterward, stored exactly as given with no
 * checks.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Resources;
using PaintDotNet.SystemLayer;
using System.IO;

namespace PaintDotNet.AppModel
{
    internal sealed class MostRecentFile
    {
        public string Path { get; }
        public ScaledResource<IIccBitmapSource<ColorBgra32>> ScaledThumb { get; }
        public MostRecentFileThumbStyle ThumbStyle { get; }

        public MostRecentFile(string path, ScaledResource<IIccBitmapSource<ColorBgra32>> scaledThumb, MostRecentFileThumbStyle thumbStyle)
        {
            Path = path;
            ScaledThumb = scaledThumb;
            ThumbStyle = thumbStyle;
        }
    }
}
