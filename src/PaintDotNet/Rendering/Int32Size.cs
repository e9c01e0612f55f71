/*
 * An integer width and height pair. The constructor and both setters reject negative values
 * through Validate. Static factories convert a WPF Size using ceiling, floor, round or truncate,
 * and then pass the result through the same constructor check. Equality compares both fields. The
 * type converts implicitly to Size and explicitly to Int32Point.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace PaintDotNet.Rendering
{
    [Serializable]
    [DebuggerDisplay("{width}, {height}")]
    public struct Int32Size
    {
        private int width;
        private int height;

        public static Int32Size Zero
        {
            get
            {
                return new Int32Size(0, 0);
            }
        }

        /// <summary>
        /// Both dimensions are set to int.MaxValue.
        /// </summary>
        public static Int32Size Max
        {
            get
            {
                return new Int32Size(int.MaxValue, int.MaxValue);
            }
        }

        public int Width
        {
            get
            {
                return this.width;
            }

            set
            {
                Validate.Begin().IsNotNegative(value, "value").Check();
                this.width = value;
            }
        }

        public int Height
        {
            get
            {
                return this.height;
            }

            set
            {
                Validate.Begin().IsNotNegative(value, "value").Check();
                this.height = value;
            }
        }

        public Int32Size(int width, int height)
        {
            Validate.Begin()
                .IsNotNegative(width, "width")
                .IsNotNegative(height, "height")
                .Check();

            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// For example, (2.1, 3.0) becomes (3, 3), and -0.5 becomes 0 and passes the check. A value
        /// that rounds below zero throws in the constructor, so Floor of -0.5 gives -1 and throws.
        /// </summary>
        public static Int32Size Ceiling(Size size)
        {
            return new Int32Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
        }

        public static Int32Size Floor(Size size)
        {
            return new Int32Size((int)Math.Floor(size.Width), (int)Math.Floor(size.Height));
        }

        /// <summary>
        /// Math.Round uses round-half-to-even by default, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public static Int32Size Round(Size size)
        {
            return new Int32Size((int)Math.Round(size.Width), (int)Math.Round(size.Height));
        }

        /// <summary>
        /// Truncate drops the fraction toward zero, so -0.9 becomes 0 and is accepted.
        /// </summary>
        public static Int32Size Truncate(Size size)
        {
            return new Int32Size((int)Math.Truncate(size.Width), (int)Math.Truncate(size.Height));
        }

        public static bool operator ==(Int32Size lhs, Int32Size rhs)
        {
            return lhs.width == rhs.width && lhs.height == rhs.height;
        }

        public static bool operator !=(Int32Size lhs, Int32Size rhs)
        {
            return !(lhs == rhs);
        }

        public static implicit operator Size(Int32Size size)
        {
            return new Size(size.width, size.height);
        }

        public static explicit operator Int32Point(Int32Size size)
        {
            return new Int32Point(size.width, size.height);
        }

        public static bool Equals(Int32Size lhs, Int32Size rhs)
        {
            return lhs == rhs;
        }

        public bool Equals(Int32Size size)
        {
            return this == size;
        }

        /// <summary>
        /// Null or any other type gives false. A boxed Int32Size is unboxed and compared field by
        /// field.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Int32Size))
            {
                return false;
            }

            Int32Size size = (Int32Size)obj;

            return Equals(this, size);
        }

        /// <summary>
        /// Combines both fields, so sizes that compare equal also hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(this.width, this.height);
        }

        public override string ToString()
        {
            // "N0" adds the current culture's group separators, so 1920 by 1080 prints as "(1,920
            // x 1,080)" under en-US.
            return "(" + this.width.ToString("N0") + " x " + this.height.ToString("N0") + ")";
        }
    }
}
