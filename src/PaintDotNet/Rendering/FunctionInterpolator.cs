using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PaintDotNet.Collections;

namespace PaintDotNet.Rendering;

/// <summary>
/// Provides methods for creating <see cref="IFunctionInterpolator"/> instances.
/// </summary>
public static partial class FunctionInterpolator
{
    /// <summary>
    /// Creates an <see cref="IFunctionInterpolator"/> which will interpolate a function specified by the <paramref name="points"/> supplied.
    /// </summary>
    /// <param name="interpolationMode">The <see cref="FunctionInterpolationMode"/> of the interpolator.</param>
    /// <param name="points">The discrete co-ordinates of the function to be interpolated.</param>
    /// <returns>A new <see cref="IFunctionInterpolator"/> which approximates the provided function.</returns>
    public static IFunctionInterpolator Create(FunctionInterpolationMode interpolationMode, IEnumerable<Point2Double> points)
    {
        // Distinct only drops points equal in both X and Y. Two points with the same X but
        // different Y still reach the constructors, where Dictionary.Add throws.
        var distinctPoints = points.Distinct();

        IFunctionInterpolator interpolator = interpolationMode switch
        {
            FunctionInterpolationMode.Point => new PointInterpolator(distinctPoints),
            FunctionInterpolationMode.Linear => new LinearInterpolator(distinctPoints),
            FunctionInterpolationMode.Spline => new SplineInterpolator(distinctPoints),
            FunctionInterpolationMode.MonotonicCubic => new MonotonicCubicInterpolator(distinctPoints),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(interpolationMode, nameof(interpolationMode))
        };

        return interpolator;
    }

    /// <summary>
    /// Creates an <see cref="IFunctionInterpolator"/> which will interpolate a function specified by the <paramref name="points"/> supplied.
    /// </summary>
    /// <param name="interpolationMode">The <see cref="FunctionInterpolationMode"/> of the interpolator.</param>
    /// <param name="points">The discrete co-ordinates of the function to be interpolated.</param>
    /// <returns>A new <see cref="IFunctionInterpolator"/> which approximates the provided function.</returns>
    public static IFunctionInterpolator Create(FunctionInterpolationMode interpolationMode, IEnumerable<KeyValuePair<double, double>> points)
    {
        return Create(interpolationMode, points.Select(p => new Point2Double(p.Key, p.Value)));
    }

    /// <summary>
    /// Creates an <see cref="IFunctionInterpolator"/> which will interpolate a function specified by the <paramref name="points"/> supplied.
    /// </summary>
    /// <param name="interpolationMode">The <see cref="FunctionInterpolationMode"/> of the interpolator.</param>
    /// <param name="points">The discrete co-ordinates of the function to be interpolated.</param>
    /// <returns>A new <see cref="IFunctionInterpolator"/> which approximates the provided function.</returns>
    public static IFunctionInterpolator Create(FunctionInterpolationMode interpolationMode, IEnumerable<Point2Float> points)
    {
        return Create(interpolationMode, points.Select(p => (Point2Double)p));
    }

    /// <summary>
    /// Creates an <see cref="IFunctionInterpolator"/> which will interpolate a function specified by the <paramref name="points"/> supplied.
    /// </summary>
    /// <param name="interpolationMode">The <see cref="FunctionInterpolationMode"/> of the interpolator.</param>
    /// <param name="points">The discrete co-ordinates of the function to be interpolated.</param>
    /// <returns>A new <see cref="IFunctionInterpolator"/> which approximates the provided function.</returns>
    public static IFunctionInterpolator Create(FunctionInterpolationMode interpolationMode, IEnumerable<KeyValuePair<float, float>> points)
    {
        return Create(interpolationMode, points.Select(p => new Point2Double(p.Key, p.Value)));
    }

    /// <summary>
    /// Step function: returns the value of the nearest point at or below x. Below the first point
    /// it returns the first value, and an empty point set makes Sample throw.
    /// </summary>
    private sealed class PointInterpolator
        : IFunctionInterpolator
    {
        private readonly SortedList<double, double> points;
        private readonly ReadOnlyCollection<double> pointsKeysRO;

        public PointInterpolator(IEnumerable<Point2Double> points)
        {
            Dictionary<double, double> dictionary = new();
            foreach (var point in points)
            {
                dictionary.Add(point.X, point.Y);
            }

            this.points = new(dictionary);
            this.pointsKeysRO = new(this.points.Keys);
        }

        public double Sample(double x)
        {
            int index = ListAlgorithms.BinarySearch(pointsKeysRO, x);
            if (index >= 0)
            {
                return this.points.Values[index];
            }
            else
            {
                int nextIndex = ~index;
                // A miss gives the complement of the insertion index, so nextIndex - 1 is the
                // point to the left. Max clamps x below the first key to point 0. With keys {0,
                // 1}: x = 0.5 returns the value at 0, and x = -1 also returns the value at 0.
                int actualIndex = Math.Max(0, nextIndex - 1);
                return points.Values[actualIndex];
            }
        }

        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
    }

    private sealed class LinearInterpolator
        : IFunctionInterpolator
    {
        private readonly SortedList<double, double> points;
        private readonly ReadOnlyCollection<double> pointsKeysRO;

        public LinearInterpolator(IEnumerable<Point2Double> points)
        {
            Dictionary<double, double> dictionary = new();
            foreach (var point in points)
            {
                dictionary.Add(point.X, point.Y);
            }

            this.points = new(dictionary);
            this.pointsKeysRO = new(this.points.Keys);
        }

        public double Sample(double x)
        {
            int index = ListAlgorithms.BinarySearch(pointsKeysRO, x);
            if (index >= 0)
            {
                return this.points.Values[index];
            }
            else
            {
                int nextIndex = ~index;
                // Outside the key range the end values are held rather than extrapolated.
                if (nextIndex == 0)
                {
                    return points.Values[0];
                }
                else if (nextIndex >= points.Count)
                {
                    return points.Values[points.Count - 1];
                }
                else
                {
                    double x1 = points.Keys[nextIndex - 1];
                    double y1 = points.Values[nextIndex - 1];
                    double x2 = points.Keys[nextIndex];
                    double y2 = points.Values[nextIndex];
                    // x lies strictly between x1 and x2 here, so t is in (0, 1). For example, with
                    // points (0, 10) and (2, 30), x = 0.5 gives t = 0.25 and returns 15.
                    double t = (x - x1) / (x2 - x1);
                    return double.Lerp(y1, y2, t);
                }
            }
        }

        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
    }

    /// <summary>
    /// Natural cubic spline: the second derivative is zero at both end points, and y2 holds the
    /// second derivative at each point. It needs at least two points, otherwise h is zero. Outside
    /// the key range the bisection settles on the end interval, so that interval's cubic is
    /// extended.
    /// </summary>
    private sealed class SplineInterpolator
        : IFunctionInterpolator
    {
        private readonly SortedList<double, double> points;
        private double[]? y2;

        public SplineInterpolator(IEnumerable<Point2Double> points)
        {
            Dictionary<double, double> dictionary = new();
            foreach (var point in points)
            {
                dictionary.Add(point.X, point.Y);
            }

            this.points = new(dictionary);
        }

        public double Sample(double x)
        {
            // The second derivatives are computed once, on the first Sample, and reused by later
            // calls.
            if (this.y2 is null)
            {
                PreCompute();
            }
            double[] y2 = this.y2;

            IList<double> xs = points.Keys;
            IList<double> ys = points.Values;
            int nPoints = ys.Count;
            int klo = 0;
            int khi = nPoints - 1;
            // Bisection narrows klo and khi until they are adjacent, keeping xs[klo] <= x <
            // xs[khi] for x inside the range.
            while ((khi - klo) > 1)
            {
                int k = (khi + klo) >> 1;
                if (xs[k] > x)
                {
                    khi = k;
                }
                else
                {
                    klo = k;
                }
            }

            // klo and khi now bracket the input value of x
            double h = (xs[khi] - xs[klo]);
            // a + b = 1. At x = xs[klo], a = 1 and b = 0, so the cubic term vanishes and the
            // result is exactly ys[klo].
            double a = (xs[khi] - x) / h;
            double b = (x - xs[klo]) / h;
            double y = (a * ys[klo])
                     + (b * ys[khi])
                     + (((a * a * a) - a) * y2[klo] + ((b * b * b) - b) * y2[khi]) * (h * h) / 6;
            return y;
        }

        [MemberNotNull(nameof(y2))]
        private void PreCompute()
        {
            int nPoints = this.points.Count;
            double[] u = new double[nPoints];
            IList<double> xs = this.points.Keys;
            IList<double> ys = this.points.Values;
            double[] y2 = new double[nPoints];

            // Zero at the first point is the natural boundary condition.
            u[0] = 0;
            y2[0] = 0;

            // Forward sweep of a tridiagonal solve. Until back-substitution, y2 holds elimination
            // coefficients and u the reduced right-hand side. It reads y2[i - 1] and u[i - 1], so
            // it must run in increasing i.
            for (int i = 1; i < nPoints - 1; ++i)
            {
                double xh = (xs[i + 1] - xs[i - 1]);
                double sig = (xs[i] - xs[i - 1]) / xh;
                double p = sig * y2[i - 1] + 2;
                y2[i] = (sig - 1) / p;
                double ddydx = (ys[i + 1] - ys[i]) / (xs[i + 1] - xs[i]) - (ys[i] - ys[i - 1]) / (xs[i] - xs[i - 1]);
                u[i] = (6 * ddydx / xh - sig * u[i - 1]) / p;
            }

            // Natural boundary at the last point. The backward pass turns the stored coefficients
            // into second derivatives and must run from the end down.
            y2[nPoints - 1] = 0;
            for (int k = nPoints - 2; k >= 0; --k)
            {
                y2[k] = y2[k] * y2[k + 1] + u[k];
            }

            this.y2 = y2;
        }

        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
    }
}
