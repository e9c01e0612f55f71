/*
 * Adds text settings to a bitmap render target. The colors are plain ints. The constructor sets
 * the foreground to 0, the background to 0x00ffffff and Opaque to true. All three properties can
 * be changed afterward.
 */
using PaintDotNet.Rendering;
using System.Drawing.Text;

namespace PaintDotNet.Typography
{
    public class BitmapTextRenderTarget : BitmapRenderTarget, IBitmapTextRenderTarget
    {
        public bool Opaque
        {
            get;
            set;
        }

        public int ForeColor
        {
            get;
            set;
        }

        public int BackColor
        {
            get;
            set;
        }

        public BitmapTextRenderTarget(IBitmap bitmap)
            : base(bitmap)
        {
            ForeColor = 0x000000;
            BackColor = 0x00ffffff;
            Opaque = true;
        }
    }
}
