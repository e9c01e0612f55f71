using System;
using System.Collections.Generic;

namespace PaintDotNet.Rendering;

public static partial class FunctionInterpolator
{
    /// <summary>
    /// Monotonic cubic (Fritsch–Carlson): a cubic Hermite piece between each pair of points, whose
    /// slopes at the points are chosen so that every piece stays between its two end values. Where
    /// the points rise (or fall) the curve rises (or falls) with them, a flat stretch stays flat,
    /// and no sample lies outside the range of the points' values. Outside the key range the end
    /// values are held, as the linear interpolator does; a single point gives a constant.
    /// </summary>
    private sealed class MonotonicCubicInterpolator
        : IFunctionInterpolator
    {
        private readonly double[] xs;
        private readonly double[] ys;
        private readonly double[] slopes;

        public MonotonicCubicInterpolator(IEnumerable<Point2Double> points)
        {
            Dictionary<double, double> dictionary = new();
            foreach (var point in points)
            {
                dictionary.Add(point.X, point.Y);
            }

            SortedList<double, double> sorted = new(dictionary);
            this.xs = new double[sorted.Count];
            this.ys = new double[sorted.Count];
            sorted.Keys.CopyTo(this.xs, 0);
            sorted.Values.CopyTo(this.ys, 0);
            this.slopes = ComputeSlopes(this.xs, this.ys);
        }

        private static double[] ComputeSlopes(double[] xs, double[] ys)
        {
            int n = xs.Length;
            double[] m = new double[n];
            if (n < 2)
            {
                return m;
            }

            // The secant of each interval.
            double[] d = new double[n - 1];
            for (int k = 0; k < n - 1; ++k)
            {
                d[k] = (ys[k + 1] - ys[k]) / (xs[k + 1] - xs[k]);
            }

            // The end points take their interval's secant; an inner point the mean of its two
            // secants, or zero where they differ in sign (the point is a peak or a valley).
            m[0] = d[0];
            m[n - 1] = d[n - 2];
            for (int k = 1; k < n - 1; ++k)
            {
                m[k] = (d[k - 1] * d[k] <= 0) ? 0 : (d[k - 1] + d[k]) / 2;
            }

            // A flat interval gets flat ends. Elsewhere the slopes, measured in secants, are held
            // inside the circle of radius 3, where the piece is monotonic.
            for (int k = 0; k < n - 1; ++k)
            {
                if (d[k] == 0)
                {
                    m[k] = 0;
                    m[k + 1] = 0;
                }
                else
                {
                    double alpha = m[k] / d[k];
                    double beta = m[k + 1] / d[k];
                    double radius2 = (alpha * alpha) + (beta * beta);
                    if (radius2 > 9)
                    {
                        double tau = 3 / Math.Sqrt(radius2);
                        m[k] = tau * alpha * d[k];
                        m[k + 1] = tau * beta * d[k];
                    }
                }
            }

            return m;
        }

        public double Sample(double x)
        {
            int n = this.xs.Length;
            if (x <= this.xs[0])
            {
                return this.ys[0];
            }
            else if (x >= this.xs[n - 1])
            {
                return this.ys[n - 1];
            }

            int index = Array.BinarySearch(this.xs, x);
            if (index >= 0)
            {
                return this.ys[index];
            }

            // x lies strictly between the keys k and k + 1.
            int k = ~index - 1;
            double h = this.xs[k + 1] - this.xs[k];
            double t = (x - this.xs[k]) / h;
            double t2 = t * t;
            double t3 = t2 * t;
            double h00 = (2 * t3) - (3 * t2) + 1;
            double h10 = t3 - (2 * t2) + t;
            double h01 = (-2 * t3) + (3 * t2);
            double h11 = t3 - t2;
            return (h00 * this.ys[k])
                 + (h10 * h * this.slopes[k])
                 + (h01 * this.ys[k + 1])
                 + (h11 * h * this.slopes[k + 1]);
        }

        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
    }
}
