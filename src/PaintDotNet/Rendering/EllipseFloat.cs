/*
 * Single-precision ellipse given by a center and two radii, where a single radius makes a circle.
 * Bounds turns it into a rectangle twice the radii in size, FromRect goes the other way, and an
 * explicit operator narrows the double version. Equals and GetHashCode both use the center and
 * both radii.
 */
using System;
using PaintDotNet;

namespace PaintDotNet.Rendering
{
    public struct EllipseFloat
        : IEquatable<EllipseFloat>
    {
        private Point2Float center;

        public Point2Float Center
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

        private float radiusX;

        public float RadiusX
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

        private float radiusY;

        public float RadiusY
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
        /// Doubles each radius to get the size: center (0, 0) with radii 1.5 and 2 passes (0, 0, 3,
        /// 4) to FromCenter.
        /// </summary>
        public RectFloat Bounds
        {
            get
            {
                return RectFloat.FromCenter(
                    this.center.X,
                    this.center.Y,
                    this.radiusX * 2.0f,
                    this.radiusY * 2.0f);
            }
        }

        /// <summary>
        /// Radii are half the width and height, and the center is the corner plus those radii; a
        /// rect at (0, 0) sized 8 by 2 becomes center (4, 1) with radii 4 and 1.
        /// </summary>
        public static EllipseFloat FromRect(RectFloat rect)
        {
            float radiusX = rect.Width / 2;
            float radiusY = rect.Height / 2;
            return new EllipseFloat(rect.X + radiusX, rect.Y + radiusY, radiusX, radiusY);
        }

        /// <summary>
        /// Narrowing: each double radius is rounded to the nearest float, and a value beyond float
        /// range, such as 1e39, becomes infinity.
        /// </summary>
        public static explicit operator EllipseFloat(EllipseDouble ellipse)
        {
            return new EllipseFloat(
                (Point2Float)ellipse.Center, 
                (float)ellipse.RadiusX, 
                (float)ellipse.RadiusY);
        }

        /// <summary>
        /// Both radii take the one value, producing a circle.
        /// </summary>
        public EllipseFloat(float x, float y, float radius)
            : this(x, y, radius, radius)
        {
        }

        public EllipseFloat(float x, float y, float radiusX, float radiusY)
        {
            this.center = new Point2Float(x, y);
            this.radiusX = radiusX;
            this.radiusY = radiusY;
        }

        public EllipseFloat(Point2Float center, float radius)
            : this(center, radius, radius)
        {
        }

        public EllipseFloat(Point2Float center, float radiusX, float radiusY)
        {
            this.center = center;
            this.radiusX = radiusX;
            this.radiusY = radiusY;
        }

        /// <summary>
        /// float.Equals treats NaN as equal to NaN, so an ellipse with a NaN radius still equals
        /// itself.
        /// </summary>
        public bool Equals(EllipseFloat other)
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

        public static bool operator ==(EllipseFloat a, EllipseFloat b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(EllipseFloat a, EllipseFloat b)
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
