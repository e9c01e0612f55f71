/*
 * Describes an ellipse by its center and two radii in double precision; a single radius gives a
 * circle. Bounds and FromRect convert between this form and a rectangle whose width and height are
 * twice the radii, and an implicit operator accepts the float version. Equality and hashing cover
 * the center and both radii.
 */
using System;
using PaintDotNet;

namespace PaintDotNet.Rendering
{
    public partial struct EllipseDouble
        : IEquatable<EllipseDouble>
    {
        private Point2Double center;

        public Point2Double Center
        {
            get
            {
                return this.center;
            }

            set
            {
                this.center = value;
            }
        }

        private double radiusX;

        public double RadiusX
        {
            get
            {
                return this.radiusX;
            }

            set
            {
                this.radiusX = value;
            }
        }

        private double radiusY;

        public double RadiusY
        {
            get
            {
                return this.radiusY;
            }

            set
            {
                this.radiusY = value;
            }
        }

        /// <summary>
        /// Full width and height are twice the radii: center (10, 20) with radii 3 and 4 passes
        /// (10, 20, 6, 8) to FromCenter.
        /// </summary>
        public RectDouble Bounds
        {
            get
            {
                return RectDouble.FromCenter(
                    this.center.X,
                    this.center.Y,
                    this.radiusX * 2.0,
                    this.radiusY * 2.0);
            }
        }

        /// <summary>
        /// Halves the size to get the radii and offsets the corner by them: X 2, Y 4, width 10,
        /// height 6 gives radii 5 and 3 and center (7, 7). A negative width yields a negative
        /// radius, because nothing is checked.
        /// </summary>
        public static EllipseDouble FromRect(RectDouble rect)
        {
            double radiusX = rect.Width / 2;
            double radiusY = rect.Height / 2;
            return new EllipseDouble(rect.X + radiusX, rect.Y + radiusY, radiusX, radiusY);
        }

        /// <summary>
        /// Float radii widen to double exactly; the center relies on Point2Float converting
        /// implicitly to Point2Double.
        /// </summary>
        public static implicit operator EllipseDouble(EllipseFloat ellipse)
        {
            return new EllipseDouble(ellipse.Center, ellipse.RadiusX, ellipse.RadiusY);
        }

        /// <summary>
        /// Circle form: the single radius is used for both radiusX and radiusY.
        /// </summary>
        public EllipseDouble(double x, double y, double radius)
            : this(x, y, radius, radius)
        {
        }

        public EllipseDouble(double x, double y, double radiusX, double radiusY)
        {
            this.center = new Point2Double(x, y);
            this.radiusX = radiusX;
            this.radiusY = radiusY;
        }

        public EllipseDouble(Point2Double center, double radius)
            : this(center, radius, radius)
        {
        }

        public EllipseDouble(Point2Double center, double radiusX, double radiusY)
        {
            this.center = center;
            this.radiusX = radiusX;
            this.radiusY = radiusY;
        }

        public bool Equals(EllipseDouble other)
        {
            return
                this.center.Equals(other.center) &&
                this.radiusX.Equals(other.radiusX) &&
                this.radiusY.Equals(other.radiusY);
        }

        public override bool Equals(object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator ==(EllipseDouble a, EllipseDouble b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(EllipseDouble a, EllipseDouble b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return
                HashCodeUtil.CombineHashCodes(
                    center.GetHashCode(),
                    radiusX.GetHashCode(),
                    radiusY.GetHashCode());
        }
    }
}
