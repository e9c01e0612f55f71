/*
 * Text settings that carry a GDI quality level; any level other than Draft turns on the base
 * class's anti-aliasing flag.
 */
using PaintDotNet;
using PaintDotNet.Typography;

namespace PaintDotNet.SystemLayer.GdiText
{
    public sealed class GdiTextRendererSettings
        : TextRendererSettings
    {
        public GdiTextQuality TextQuality
        {
            get;
            private set;
        }

        public GdiTextRendererSettings(GdiTextQuality textQuality)
            : base(textQuality != GdiTextQuality.Draft)
        {
            this.TextQuality = textQuality;
        }
    }
}
