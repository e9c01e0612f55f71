using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Rendering;

/// <summary>
/// Pixel areas given as scans: rectangles that do not overlap, in bands top to bottom and left to
/// right within a band. The boolean combinations work band by band on whole pixels, so they are
/// exact.
/// </summary>
internal static class ScansUtil
{
    /// <summary>
    /// The scans of the pixels that <paramref name="mode"/> keeps of the two areas (each given by
    /// rectangles that may overlap).
    /// </summary>
    public static RectInt32[] Combine(IEnumerable<RectInt32> lhs, GeometryCombineMode mode, IEnumerable<RectInt32> rhs)
    {
        Func<bool, bool, bool> keep = mode switch
        {
            GeometryCombineMode.Union => static (a, b) => a | b,
            GeometryCombineMode.Intersect => static (a, b) => a & b,
            GeometryCombineMode.Xor => static (a, b) => a ^ b,
            GeometryCombineMode.Exclude => static (a, b) => a & !b,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode)),
        };

        RectInt32[] a = lhs.Where(r => r.Width > 0 && r.Height > 0).ToArray();
        RectInt32[] b = rhs.Where(r => r.Width > 0 && r.Height > 0).ToArray();

        int[] ys = a.Concat(b).SelectMany(r => new[] { r.Top, r.Bottom }).Distinct().Order().ToArray();
        List<RectInt32> result = new();
        List<(int Left, int Right)> previous = new();
        int previousStart = 0;
        int previousEnd = int.MinValue;

        // The rectangles that cover the current band: those that start at or above it and end
        // below it, kept as the sweep goes down.
        Array.Sort(a, static (p, q) => p.Top.CompareTo(q.Top));
        Array.Sort(b, static (p, q) => p.Top.CompareTo(q.Top));
        Sweep sweepA = new(a);
        Sweep sweepB = new(b);

        for (int i = 0; i + 1 < ys.Length; ++i)
        {
            int top = ys[i];
            int bottom = ys[i + 1];
            List<(int Left, int Right)> spans = CombineBand(sweepA.Covering(top), sweepB.Covering(top), keep);

            if (previousEnd == top && spans.SequenceEqual(previous))
            {
                previousEnd = bottom;
                continue;
            }

            Emit(result, previous, previousStart, previousEnd);
            previous = spans;
            previousStart = top;
            previousEnd = bottom;
        }

        Emit(result, previous, previousStart, previousEnd);
        return result.ToArray();
    }

    /// <summary>
    /// The index of the first scan that reaches row <paramref name="y"/> or a later row (its bottom
    /// is below y), or the count when none does. Scans in bands top to bottom have bottoms that
    /// never decrease, so this is a binary search.
    /// </summary>
    public static int GetScansRowStartIndex(this IReadOnlyList<RectInt32> scans, int y)
    {
        ArgumentNullException.ThrowIfNull(scans);

        int lo = 0;
        int hi = scans.Count;

        while (lo < hi)
        {
            int mid = lo + ((hi - lo) >> 1);

            if (scans[mid].Bottom > y)
            {
                hi = mid;
            }
            else
            {
                lo = mid + 1;
            }
        }

        return lo;
    }

    /// <summary>
    /// The scans of the pixels in any of the rectangles.
    /// </summary>
    public static RectInt32[] Union(IEnumerable<RectInt32> rects) => Combine(rects, GeometryCombineMode.Union, Array.Empty<RectInt32>());

    /// <summary>
    /// Rows one pixel high (sorted top to bottom, left to right, not overlapping) with the runs of
    /// equal neighbouring rows merged into taller rectangles.
    /// </summary>
    public static RectInt32[] MergeRows(IEnumerable<RectInt32> rows) => Union(rows);

    /// <summary>
    /// Walks rectangles sorted by their top edge down a series of increasing band tops.
    /// </summary>
    private sealed class Sweep(RectInt32[] sortedByTop)
    {
        private readonly List<RectInt32> active = new();
        private int next;

        public List<(int Left, int Right)> Covering(int y)
        {
            while (this.next < sortedByTop.Length && sortedByTop[this.next].Top <= y)
            {
                this.active.Add(sortedByTop[this.next++]);
            }

            this.active.RemoveAll(r => r.Bottom <= y);
            return this.active.Select(r => (r.Left, r.Right)).ToList();
        }
    }

    private static List<(int Left, int Right)> CombineBand(List<(int Left, int Right)> a, List<(int Left, int Right)> b, Func<bool, bool, bool> keep)
    {
        // Each edge changes the count of covering rectangles of one side; between two successive
        // edges the coverage is constant.
        List<(int X, int DeltaA, int DeltaB)> edges = new(2 * (a.Count + b.Count));
        edges.AddRange(a.Select(s => (s.Left, 1, 0)));
        edges.AddRange(a.Select(s => (s.Right, -1, 0)));
        edges.AddRange(b.Select(s => (s.Left, 0, 1)));
        edges.AddRange(b.Select(s => (s.Right, 0, -1)));
        edges.Sort((p, q) => p.X.CompareTo(q.X));

        List<(int Left, int Right)> spans = new();
        int countA = 0, countB = 0;
        int? spanStart = null;

        for (int i = 0; i < edges.Count;)
        {
            int x = edges[i].X;

            for (; i < edges.Count && edges[i].X == x; ++i)
            {
                countA += edges[i].DeltaA;
                countB += edges[i].DeltaB;
            }

            bool inside = keep(countA > 0, countB > 0);

            if (inside && spanStart is null)
            {
                spanStart = x;
            }
            else if (!inside && spanStart is int start)
            {
                spans.Add((start, x));
                spanStart = null;
            }
        }

        return spans;
    }

    private static void Emit(List<RectInt32> result, List<(int Left, int Right)> spans, int top, int bottom)
    {
        foreach ((int left, int right) in spans)
        {
            result.Add(new RectInt32(left, top, right - left, bottom - top));
        }
    }
}
