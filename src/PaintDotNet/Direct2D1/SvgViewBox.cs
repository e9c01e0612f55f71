/*
 * Holds an SVG viewBox as four floats. It also exposes them as a location and a size, converts
 * implicitly to and from RectFloat and to RectDouble, and gives value equality.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1
{
    public struct SvgViewBox : IEquatable<SvgViewBox>
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        /// <summary>
        /// Setting Location replaces only X and Y and leaves Width and Height as they were; Size
        /// does the reverse.
        /// </summary>
        public Point2Float Location
        {
            get => new(X, Y);
            set
            {
                X = value.X;
                Y = value.Y;
            }
        }

        public SizeFloat Size
        {
            readonly get => new(Width, Height);
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        public SvgViewBox(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Every other constructor chains to the four-float one. For example, location (1, 2) with
        /// size (3, 4) gives X 1, Y 2, Width 3, Height 4.
        /// </summary>
        public SvgViewBox(Point2Float location, float width, float height)
            : this(location.X, location.Y, width, height)
        {
        }

        public SvgViewBox(float x, float y, SizeFloat size)
            : this(x, y, size.Width, size.Height)
        {
        }

        public SvgViewBox(Point2Float location, SizeFloat size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public SvgViewBox(RectFloat rect)
            : this(rect.X, rect.Y, rect.Width, rect.Height)
        {
        }

        /// <summary>
        /// The conversions to and from RectFloat copy the four floats one for one, so a round trip
        /// gives back the same four floats. The RectDouble conversion widens each float to double.
        /// </summary>
        public static implicit operator SvgViewBox(RectFloat rect)
        {
            return new SvgViewBox(rect);
        }

        public static implicit operator RectFloat(SvgViewBox viewBox)
        {
            return new RectFloat(viewBox.X, viewBox.Y, viewBox.Width, viewBox.Height);
        }
        
        public static implicit operator RectDouble(SvgViewBox viewBox)
        {
            return new RectDouble(viewBox.X, viewBox.Y, viewBox.Width, viewBox.Height);
        }

        /// <summary>
        /// Uses float.Equals on each field, so NaN fields compare equal here but not under operator
        /// ==, which compares with float ==.
        /// </summary>
        public readonly bool Equals(SvgViewBox other)
        {
            return X.Equals(other.X) && Y.Equals(other.Y) && Width.Equals(other.Width) && Height.Equals(other.Height);
        }

        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals<SvgViewBox, object>(this, obj);
        }

        public static bool operator ==(SvgViewBox a, SvgViewBox b)
        {
            return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        }
        
        public static bool operator !=(SvgViewBox a, SvgViewBox b)
        {
            return !(a == b);
        }

        public override readonly int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                X.GetHashCode(),
                Y.GetHashCode(),
                Width.GetHashCode(),
                Height.GetHashCode()
            );
        }
    }
}
