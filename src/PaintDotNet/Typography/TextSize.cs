/*
 * Measured text layout: a width and height, plus overhangs by which the glyph ink extends past
 * each edge of that box. BlackBoxBounds places the ink extent relative to the layout origin.
 * SafeClipBounds grows the box by positive overhang only, pads it by one unit, and snaps it
 * through Int32Bound for clipping. Equality compares all six values exactly, while the hash uses
 * only width and height.
 */
using PaintDotNet.Rendering;
using System;
using System.Linq;
using System.Windows;

namespace PaintDotNet.Typography
{
    public struct TextSize
        : IEquatable<TextSize>
    {
        private double width;
        private double height;
        private double overhangLeft;
        private double overhangTop;
        private double overhangRight;
        private double overhangBottom;

        public double Width
        {
            get
            {
                return this.width;
            }
        }

        public double Height
        {
            get
            {
                return this.height;
            }
        }

        public Size Size
        {
            get
            {
                return new Size(this.width, this.height);
            }
        }

        public double OverhangLeft
        {
            get
            {
                return this.overhangLeft;
            }
        }

        public double OverhangTop
        {
            get
            {
                return this.overhangTop;
            }
        }

        public double OverhangRight
        {
            get
            {
                return this.overhangRight;
            }
        }

        public double OverhangBottom
        {
            get
            {
                return this.overhangBottom;
            }
        }

        public Rect BlackBoxBounds
        {
            get
            {
                // A positive overhang moves the edge outward: overhangLeft 2 gives left -2. A
                // negative overhang pulls the edge inside the layout box.
                double left = -this.overhangLeft;
                double top = -this.overhangTop;
                double right = this.width + this.overhangRight;
                double bottom = this.height + this.overhangBottom;

                var bounds = RectUtil.FromEdges(left, top, right, bottom);

                return bounds;
            }
        }

        public Rect SafeClipBounds
        {
            get
            {
                // glyphs may render beyond the layout box, so include any overhang
                double left = Math.Min(0, -this.overhangLeft);
                double top = Math.Min(0, -this.overhangTop);
                double right = this.width + Math.Max(0, this.overhangRight);
                double bottom = this.height + Math.Max(0, this.overhangBottom);

                // Example: width 10, height 5, overhangLeft 1.5 and other overhangs 0 give edges
                // -1.5, 0, 10, 5. Inflating by 1 on every side gives -2.5, -1, 11, 6. Int32Bound
                // then makes that an integer rectangle, which ToRect turns back into a Rect.
                var clipBounds = RectUtil.FromEdges(left, top, right, bottom);
                var safeBounds = Rect.Inflate(clipBounds, 1, 1);
                var int32SafeBounds = safeBounds.Int32Bound();
                var rectSafeBounds = int32SafeBounds.ToRect();

                return rectSafeBounds;
            }
        }

        public bool Equals(TextSize other)
        {
            bool equals =
                this.width == other.width &&
                this.height == other.height &&
                this.overhangLeft == other.overhangLeft &&
                this.overhangTop == other.overhangTop &&
                this.overhangRight == other.overhangRight &&
                this.overhangBottom == other.overhangBottom;

            return equals;
        }

        public override bool Equals(object obj)
        {
            bool result =
                obj != null &&
                obj is TextSize &&
                this.Equals((TextSize)obj);

            return result;
        }

        public override int GetHashCode()
        {
            // Hashing only two fields is consistent with Equals, because equal values always share
            // width and height.
            return HashCodeUtil.CombineHashCodes(this.width.GetHashCode(), this.height.GetHashCode());
        }

        public TextSize(double width, double height, double overhangLeft, double overhangTop, double overhangRight, double overhangBottom)
        {
            this.width = width;
            this.height = height;
            this.overhangLeft = overhangLeft;
            this.overhangTop = overhangTop;
            this.overhangRight = overhangRight;
            this.overhangBottom = overhangBottom;
        }
    }
}
