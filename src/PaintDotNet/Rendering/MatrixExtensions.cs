namespace PaintDotNet.Rendering
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Media;
    using System.Drawing.Drawing2D;

    public static class MatrixExtensions
    {
        /// <summary>
        /// False if any of the six elements is NaN or infinite.
        /// </summary>
        public static bool IsFinite(this System.Windows.Media.Matrix m)
        {
            return
                m.M11.IsFinite() &&
                m.M12.IsFinite() &&
                m.M21.IsFinite() &&
                m.M22.IsFinite() &&
                m.OffsetX.IsFinite() &&
                m.OffsetY.IsFinite();
        }

        public static void VerifyFinite(this System.Windows.Media.Matrix m)
        {
            if (!m.IsFinite())
            {
                throw new System.ArgumentException("matrix is not finite, " + m.ToString());
            }
        }

        public static System.Drawing.Drawing2D.Matrix ToGdipMatrix(this System.Windows.Media.Matrix m)
        {
            // Narrowing to float loses precision, and values beyond the float range become
            // infinity.
            return new System.Drawing.Drawing2D.Matrix(
                (float)m.M11, (float)m.M12,
                (float)m.M21, (float)m.M22,
                (float)m.OffsetX, (float)m.OffsetY);
        }

        public static System.Windows.Media.Matrix ToWpfMatrix(this System.Drawing.Drawing2D.Matrix m)
        {
            // GDI+ returns the elements in the order M11, M12, M21, M22, OffsetX, OffsetY.
            var elements = m.Elements;

            return new System.Windows.Media.Matrix(
                elements[0], elements[1],
                elements[2], elements[3],
                elements[4], elements[5]);
        }

        /// <summary>
        /// Determines the angle that is induced by applying the transform m
        /// to the vector (1, 0) where angle=0 refers to the positive X axis,
        /// a positive angle goes from the positive X axis towards the positive
        /// Y axis, and then angle=180 refers to the negative X axis, angle=90
        /// refers to the positive Y axis, angle=-90 to the negative Y axis,
        /// etc.
        /// </summary>
        public static float GetAngleOfTransform(this System.Drawing.Drawing2D.Matrix matrix)
        {
            var pts = new System.Drawing.PointF[] { new System.Drawing.PointF(1, 0) };
            // TransformVectors ignores translation, so only rotation, scale and shear affect the
            // angle.
            matrix.TransformVectors(pts);
            // Atan2 returns a value in (-pi, pi]. For example, (0, 1) gives 90 degrees and (-1, 0)
            // gives 180.
            double rads = System.Math.Atan2(pts[0].Y, pts[0].X);
            double degrees = rads * (180.0 / System.Math.PI);
            return (float)degrees;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", 
            MessageId = "System.String.Format(System.String,System.Object[])")]
        public static double GetAngleOfTransform(this System.Windows.Media.Matrix matrix)
        {
            var pts = new System.Windows.Vector(1, 0);
            // Transforming a Vector ignores OffsetX and OffsetY.
            var result = matrix.Transform(pts);
            double rads = System.Math.Atan2(result.Y, result.X);
            double degrees = rads * (180.0 / System.Math.PI);

            return degrees;
        }

        /// <summary>
        /// Determines the angle, in radians, that is induced by applying the
        /// transform m to the vector (1, 0), measured from the positive X axis
        /// towards the positive Y axis.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider",
            MessageId = "System.String.Format(System.String,System.Object[])")]
        public static double GetRadiansOfTransform(this System.Windows.Media.Matrix matrix)
        {
            var pts = new System.Windows.Vector(1, 0);
            var result = matrix.Transform(pts);
            return System.Math.Atan2(result.Y, result.X);
        }

        /// <summary>
        /// Determines if the matrix flips the axes (eg. vertical flip)
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider",
            MessageId = "System.String.Format(System.String,System.Object[])")]
        public static bool IsTransformFlipped(this System.Windows.Media.Matrix matrix)
        {
            var xAxis = new System.Windows.Vector(1, 0);
            var xAxisTransformed = matrix.Transform(xAxis);
            double xRads = System.Math.Atan2(xAxisTransformed.Y, xAxisTransformed.X);
            double xDegrees = xRads * (180.0 / System.Math.PI);

            var yAxis = new System.Windows.Vector(0, 1);
            var yAxisTransformed = matrix.Transform(yAxis);
            double yRads = System.Math.Atan2(yAxisTransformed.Y, yAxisTransformed.X);
            // Subtracting 90 lines the y axis up with the x axis. Identity gives 0 for both. A
            // horizontal flip sends x to 180 and y to 0, a delta of 180, so it counts as flipped.
            // A 90 degree rotation gives 90 for both.
            double yDegrees = yRads * (180.0 / System.Math.PI) - 90.0;

            // Normalises to [0, 360) so that a wraparound, like -1 against 359, is not mistaken
            // for a large difference.
            while (xDegrees < 0)
            {
                xDegrees += 360.0;
            }

            while (yDegrees < 0)
            {
                yDegrees += 360.0;
            }

            // an unflipped transform keeps the y axis 90 degrees ahead of the x axis
            double delta = System.Math.Abs(xDegrees - yDegrees);
            // Allows 1 degree either side of 0 or 360 for rounding, so a delta of 359.5 counts as
            // unflipped.
            bool flipped = delta > 1.0 && delta < 359.0;

            return flipped;
        }
    }
}
