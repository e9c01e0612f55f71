using System;
using System.Windows;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Mutable integer point with conversions to and from WPF and GDI+ types.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("x={x}, y={y}")]
	public struct Int32Point
	{
        /// <summary>
        /// Equal to default(Int32Point).
        /// </summary>
        public static Int32Point Zero
        {
            get
            {
                return new Int32Point(0, 0);
            }
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="PaintDotNet.Rendering.Int32Point"/> to <see cref="System.Windows.Point"/>.
        /// </summary>
        /// <param name="pt">The int32 point.</param>
        /// <returns>The resulting Point.</returns>
        public static implicit operator Point(Int32Point pt)
        {
            // Implicit because every int converts exactly to double.
            return new Point(pt.X, pt.Y);
        }

        /// <summary>
        /// Performs an explicit conversion from <see cref="PaintDotNet.Rendering.Int32Point"/> to <see cref="System.Windows.Vector"/>.
        /// </summary>
        /// <param name="pt">The int32 point.</param>
        /// <returns>The resulting Vector.</returns>
        public static explicit operator Vector(Int32Point pt)
        {
            return new Vector(pt.X, pt.Y);
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="PaintDotNet.Rendering.Int32Point"/> to
        /// <see cref="System.Drawing.Point"/>.
        /// </summary>
        /// <param name="pt">The int32 point.</param>
        /// <returns>The resulting point.</returns>
        public static implicit operator System.Drawing.Point(Int32Point pt)
        {
            return new System.Drawing.Point(pt.X, pt.Y);
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="System.Drawing.Point"/> to
        /// <see cref="PaintDotNet.Rendering.Int32Point"/>.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <returns>The resulting int32 point.</returns>
        public static implicit operator Int32Point(System.Drawing.Point pt)
        {
            return new Int32Point(pt.X, pt.Y);
        }

        /// <summary>
        /// Performs an explicit conversion from <see cref="PaintDotNet.Rendering.Int32Point"/> to
        /// <see cref="PaintDotNet.Rendering.Int32Size"/>.
        /// </summary>
        /// <param name="pt">The int32 point.</param>
        /// <returns>The resulting int32 size.</returns>
        public static explicit operator Int32Size(Int32Point pt)
        {
            return new Int32Size(pt.X, pt.Y);
        }

        /// <summary>
        /// Creates a new <see cref="PaintDotNet.Rendering.Int32Point"/> by offsetting an existing
        /// one by a given amount.
        /// </summary>
        /// <param name="pt">The initial point.</param>
        /// <param name="dx">The change in the x coordinate, in integer units.</param>
        /// <param name="dy">The change in the y coordinate, in integer units.</param>
        /// <returns>A new point representing pt offset by (dx, dy).</returns>
        public static Int32Point Offset(Int32Point pt, int dx, int dy)
        {
            return new Int32Point(pt.X + dx, pt.Y + dy);
        }

        /// <summary>
        /// Creates a new <see cref="PaintDotNet.Rendering.Int32Point"/> from a
        /// <see cref="System.Windows.Point"/> by taking the ceiling of the X and Y
        /// components of the point independently.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <returns>A new int32 point containing the rounded up components of pt.</returns>
        public static Int32Point Ceiling(Point pt)
        {
            // Rounds toward positive infinity: -1.5 becomes -1 and 1.2 becomes 2.
            return new Int32Point((int)System.Math.Ceiling(pt.X), (int)System.Math.Ceiling(pt.Y));
        }

        /// <summary>
        /// Creates a new <see cref="PaintDotNet.Rendering.Int32Point"/> from a
        /// <see cref="System.Windows.Point"/> by taking the floor of the X and Y
        /// components of the point independently.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <returns>A new int32 point containing the rounded down components of pt.</returns>
        public static Int32Point Floor(Point pt)
        {
            // Rounds toward negative infinity: -1.5 becomes -2 and 1.8 becomes 1.
            return new Int32Point((int)System.Math.Floor(pt.X), (int)System.Math.Floor(pt.Y));
        }

        /// <summary>
        /// Creates a new <see cref="PaintDotNet.Rendering.Int32Point"/> from a
        /// <see cref="System.Windows.Point"/> by rounding the X and Y components of the
        /// point independently.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <returns>A new int32 point containing the rounded components of pt.</returns>
        public static Int32Point Round(Point pt)
        {
            // Math.Round defaults to round-half-to-even: 2.5 becomes 2, 3.5 becomes 4, and -2.5
            // becomes -2.
            return new Int32Point((int)System.Math.Round(pt.X), (int)System.Math.Round(pt.Y));
        }

        /// <summary>
        /// Creates a new <see cref="PaintDotNet.Rendering.Int32Point"/> from a
        /// <see cref="System.Windows.Point"/> by taking the truncation of the X and Y
        /// components of the point independently.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <returns>A new int32 point containing the truncated components of pt.</returns>
        public static Int32Point Truncate(Point pt)
        {
            // Drops the fraction toward zero: -1.5 becomes -1 and 1.8 becomes 1.
            return new Int32Point((int)System.Math.Truncate(pt.X), (int)System.Math.Truncate(pt.Y));
        }

        public static bool operator ==(Int32Point lhs, Int32Point rhs)
        {
            return lhs.X == rhs.X && lhs.Y == rhs.Y;
        }

        public static bool operator !=(Int32Point lhs, Int32Point rhs)
        {
            // Defined through == so the two operators can never disagree.
            return !(lhs == rhs);
        }

        public static bool Equals(Int32Point lhs, Int32Point rhs)
        {
            return (lhs == rhs);
        }

        private int x;
        public int X
        {
            get
            {
                return this.x;
            }

            set
            {
                this.x = value;
            }
        }

        private int y;
        public int Y
        {
            get
            {
                return this.y;
            }

            set
            {
                this.y = value;
            }
        }

        public bool Equals(Int32Point point)
        {
            return Int32Point.Equals(this, point);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Int32Point))
            {
                return false;
            }
            else
            {
                Int32Point point = (Int32Point)obj;
                return base.Equals(obj);
            }
        }

        public override int GetHashCode()
        {
            // Hashes the same x and y that == compares.
            return HashCodeUtil.CombineHashCodes(this.x, this.y);
        }

        public override string ToString()
        {
            // The text follows WPF Point formatting for the current culture.
            return ((Point)this).ToString();
        }

        /// <summary>
        /// Changes this value in place. Called on a copy, such as a property result, it changes
        /// only that copy. The static Offset returns a new point instead.
        /// </summary>
        public void Offset(int dx, int dy)
        {
            this.X += dx;
            this.Y += dy;
        }

        public Int32Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
	}
}
