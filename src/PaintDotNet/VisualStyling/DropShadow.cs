using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using PaintDotNet.Diagnostics;
using PaintDotNet.Drawing;
using PaintDotNet.Rendering;

namespace PaintDotNet.VisualStyling
{
    internal static class DropShadow
    {
        /// <summary>
        /// Indexed by extent. Each extent holds one ring per pixel of depth, outermost and faintest
        /// first. Ring i of extent n has 2n+1-i alphas: the corner pixel, then pixels stepping away
        /// from each corner, and finally the value for the rest of each edge.
        /// </summary>
        private static readonly byte[][][] extentAlphas = new byte[][][]
        {
            // 0
            [],
            // 1
            [
                [0x0f, 0x2f, 0x3f]
            ],
            // 2
            [
                [0x03, 0x09, 0x12, 0x19, 0x1c],
                [0x1c, 0x38, 0x4b, 0x55]
            ],
            // 3
            [
                [0x00, 0x02, 0x05, 0x09, 0x0c, 0x0e, 0x0f],
                [0x08, 0x11, 0x1d, 0x26, 0x2c, 0x2f],
                [0x23, 0x3b, 0x4d, 0x59, 0x5f]
            ],
            // 4
            [
                [0, 1, 2, 4, 6, 7, 8, 9, 10],
                [3, 7, 12, 18, 23, 26, 29, 30],
                [14, 24, 36, 46, 53, 58, 61],
                [40, 61, 77, 89, 97, 102]
            ]
        };

        public static Color DefaultColor
        {
            get
            {
                // The Aero theme uses its own shadow colour; every other theme uses black.
                if (ThemeConfig.EffectiveTheme == PdnTheme.Aero)
                {
                    return AeroColors.DropShadowColor;
                }
                else
                {
                    return Color.Black;
                }
            }
        }

        /// <summary>
        /// Index 0 is the empty extent, so this equals the deepest extent in the table (4).
        /// </summary>
        public static int MaxExtent => extentAlphas.Length - 1;

        /// <summary>
        /// Returns the array of alphas (extentAlphas[extent]) for the given shadow extent.
        /// If extent is greater than MaxExtent, MaxExtent is used instead.
        /// </summary>
        /// <param name="extent">The shadow extent. Specify zero to get an empty array.</param>
        /// <returns>An array of arrays, each representing a concentric rectangle with a different alpha value.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="extent"/> is negative.</exception>
        public static byte[][] GetExtentAlphas(int extent)
        {
            // Zero returns the empty ring list, so nothing is drawn. Values above MaxExtent are
            // clamped.
            ArgumentOutOfRangeException.ThrowIfNegative(extent);

            // If the caller specified a larger value than what is supported, clamp it to the max.
            int index = Math.Min(extent, extentAlphas.Length - 1);
            return extentAlphas[index];
        }

        /// <summary>
        /// Gets an appropriate shadow extent to use, based on the DPI and thickness of the specified object.
        /// </summary>
        /// <param name="insideWidth">The width (in Pixels) of the object for the shadow.</param>
        /// <param name="insideHeight">The height (in Pixels) of the object for the shadow.</param>
        /// <returns>An extent that will cause the shadow to be 1 DIP in size, capped at MaxExtent.</returns>
        public static int GetRecommendedExtent(int insideWidth, int insideHeight)
        {
            return GetRecommendedExtent(new SizeInt32(insideWidth, insideHeight));
        }

        /// <summary>
        /// Gets an appropriate shadow extent to use, based on the DPI and thickness of the specified object.
        /// </summary>
        /// <param name="insideSize">The size (in Pixels) of the object for the shadow.</param>
        /// <returns>An extent that will cause the shadow to be 1 DIP in size, capped at MaxExtent.</returns>
        public static int GetRecommendedExtent(SizeInt32 insideSize)
        {
            // Depth is the pixel size of one DIP, rounded up. For example, 1.5 pixels becomes 2,
            // and the result is then capped at MaxExtent. insideSize does not affect the result.
            int extent = (int)Math.Ceiling(UIScaleFactor.Current.ConvertDipsToPixels(1));
            extent = Math.Min(MaxExtent, extent);
            return extent;
        }

        public static void DrawOutside(Graphics g, Rectangle rect, int extent)
        {
            DrawOutside(g, PenBrushCache.ThreadInstance, DefaultColor, rect, extent);
        }

        public static void DrawOutside(Graphics g, Color color, Rectangle rect, int extent)
        {
            DrawOutside(g, PenBrushCache.ThreadInstance, color, rect, extent);
        }

        public static void DrawOutside(Graphics g, PenBrushCache penBrushCache, Rectangle rect, int extent)
        {
            DrawOutside(g, penBrushCache, DefaultColor, rect, extent);
        }

        public static void DrawOutside(Graphics g, PenBrushCache penBrushCache, Color color, Rectangle rect, int extent)
        {
            // Inflates by extent so the innermost ring, extent-1 pixels inside rectDrop, lies one
            // pixel outside rect. The shadow never covers rect itself.
            Rectangle rectDrop = Rectangle.Inflate(rect, extent, extent);
            DrawInside(g, penBrushCache, color, rectDrop, extent);
        }

        public static void DrawInside(Graphics g, Rectangle rect, int extent)
        {
            DrawInside(g, PenBrushCache.ThreadInstance, DefaultColor, rect, extent);
        }

        public static void DrawInside(Graphics g, Color color, Rectangle rect, int extent)
        {
            DrawInside(g, PenBrushCache.ThreadInstance, color, rect, extent);
        }

        public static void DrawInside(Graphics g, PenBrushCache penBrushCache, Rectangle rect, int extent)
        {
            DrawInside(g, penBrushCache, DefaultColor, rect, extent);
        }

        public static void DrawInside(Graphics g, PenBrushCache penBrushCache, Color color, Rectangle rect, int extent)
        {
            Validate.Begin()
                .IsNotNull(g, nameof(g))
                .IsNotNull(penBrushCache, nameof(penBrushCache))
                .Check();

            // SourceOver blends the translucent pixels over what is already drawn for the duration
            // of this block.
            using (g.UseCompositingMode(CompositingMode.SourceOver))
            {
                byte[][] alphas = GetExtentAlphas(extent);

                for (int i = 0; i < alphas.Length; ++i)
                {
                    // Ring i is drawn i pixels inside rect, matching alphas[i]. This places faint
                    // rings outside and darker rings toward the centre.
                    Rectangle rect1 = Rectangle.Inflate(rect, -i, -i);
                    DrawShadowRect(g, penBrushCache, color, alphas[i], rect1);
                }
            }
        }

        private static void DrawShadowRect(
            Graphics g,
            PenBrushCache penBrushCache,
            Color color,
            byte[] alphas,
            Rectangle rect)
        {
            // An empty ring draws nothing.
            if (alphas.Length == 0)
            {
                return;
            }

            Brush fillBrush = penBrushCache.GetSolidBrush(Color.FromArgb(alphas[0], color));

            g.DrawPixel(fillBrush, rect.Left, rect.Top);
            g.DrawPixel(fillBrush, rect.Right - 1, rect.Top);
            g.DrawPixel(fillBrush, rect.Right - 1, rect.Bottom - 1);
            g.DrawPixel(fillBrush, rect.Left, rect.Bottom - 1);

            // Stops the corner steps at the middle of the top and bottom edges so the left and
            // right runs never paint the same pixel. For example, width 10 gives 5, so i reaches 4
            // and the runs end at Left+4 and Left+5.
            int halfWidthRounded = 1 + (rect.Width - 2) / 2;
            for (int i = 1; i < alphas.Length - 1 && i < halfWidthRounded; ++i)
            {
                Brush innerBrush = penBrushCache.GetSolidBrush(Color.FromArgb(alphas[i], color));

                g.DrawPixel(innerBrush, rect.Left + i, rect.Top);
                g.DrawPixel(innerBrush, rect.Left, rect.Top + i);
                g.DrawPixel(innerBrush, rect.Right - 1 - i, rect.Top);
                g.DrawPixel(innerBrush, rect.Right - 1, rect.Top + i);
                g.DrawPixel(innerBrush, rect.Right - 1 - i, rect.Bottom - 1);
                g.DrawPixel(innerBrush, rect.Right - 1, rect.Bottom - 1 - i);
                g.DrawPixel(innerBrush, rect.Left + i, rect.Bottom - 1);
                g.DrawPixel(innerBrush, rect.Left, rect.Bottom - 1 - i);
            }

            // The last alpha fills each edge between the two corner runs. Lines start
            // perimeterIndex pixels from each corner, right after the last step pixel, so no pixel
            // is painted twice and no alpha compounds under SourceOver.
            int perimeterIndex = alphas.Length - 1;

            if (perimeterIndex != 0)
            {
                Point BTL = new Point(rect.Left, rect.Top + perimeterIndex);
                Point BBL = new Point(rect.Left, rect.Bottom - 1 - perimeterIndex);

                Point CTL = new Point(rect.Left + perimeterIndex, rect.Top);
                Point CTR = new Point(rect.Right - 1 - perimeterIndex, rect.Top);

                Point BTR = new Point(rect.Right - 1, rect.Top + perimeterIndex);
                Point BBR = new Point(rect.Right - 1, rect.Bottom - 1 - perimeterIndex);

                Point CBL = new Point(rect.Left + perimeterIndex, rect.Bottom - 1);
                Point CBR = new Point(rect.Right - 1 - perimeterIndex, rect.Bottom - 1);

                Color perimeterColor = Color.FromArgb(alphas[perimeterIndex], color);

                Brush perimeterBrush = penBrushCache.GetSolidBrush(perimeterColor);

                // Where a segment shrinks to a single point, it is set with DrawPixel instead of
                // DrawLine. The two checks below are exact opposites, so each edge is painted one
                // way only.
                if (BTL == BBL)
                {
                    g.DrawPixel(perimeterBrush, BTL);
                }

                if (CTL == CTR)
                {
                    g.DrawPixel(perimeterBrush, CTL);
                }

                if (BTR == BBR)
                {
                    g.DrawPixel(perimeterBrush, BTR);
                }

                if (CBL == CBR)
                {
                    g.DrawPixel(perimeterBrush, CBL);
                }

                Pen perimeterPen = penBrushCache.GetPen(perimeterColor);

                if (BTL != BBL)
                {
                    g.DrawLine(perimeterPen, BTL, BBL);
                }

                if (CTL != CTR)
                {
                    g.DrawLine(perimeterPen, CTL, CTR);
                }

                if (BTR != BBR)
                {
                    g.DrawLine(perimeterPen, BTR, BBR);
                }

                if (CBL != CBR)
                {
                    g.DrawLine(perimeterPen, CBL, CBR);
                }
            }
        }
    }
}
