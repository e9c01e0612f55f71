using PaintDotNet.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Rendering;

/// <summary>
/// In-place work on lists of scans (non-overlapping rectangles): sorting them by their top-left
/// corner and merging the ones that join into one rectangle.
/// </summary>
internal static class ScansHelpers
{
    /// <summary>
    /// Sorts by Top, then by Left.
    /// </summary>
    public static void SortScansByTopLeft<TList>(TList scans)
        where TList : IList<RectInt32>
    {
        int count = scans.Count;
        if (count < 2)
        {
            return;
        }

        RectInt32[] array = new RectInt32[count];
        scans.CopyTo(array, 0);
        System.Array.Sort(array, static (a, b) =>
        {
            int result = a.Top.CompareTo(b.Top);
            return result != 0 ? result : a.Left.CompareTo(b.Left);
        });

        for (int i = 0; i < count; ++i)
        {
            scans[i] = array[i];
        }
    }

    /// <summary>
    /// The scans must be sorted by top-left. Scans of the same row that touch side by side become
    /// one, and then scans of the same left and width that touch one above the other become one;
    /// the list stays sorted by top-left.
    /// </summary>
    public static void ConsolidateSortedScansInPlace<TList>(TList scans)
        where TList : IList<RectInt32>
    {
        int count = scans.Count;
        if (count < 2)
        {
            return;
        }

        // Side by side: same top and height, and the right edge of one is the left of the next.
        int dst = 0;
        for (int src = 1; src < count; ++src)
        {
            RectInt32 current = scans[dst];
            RectInt32 next = scans[src];
            if (next.Top == current.Top && next.Height == current.Height && next.Left == current.Right)
            {
                scans[dst] = new RectInt32(current.Left, current.Top, next.Right - current.Left, current.Height);
            }
            else
            {
                ++dst;
                scans[dst] = next;
            }
        }

        count = dst + 1;

        // One above the other: a later scan whose top is this one's bottom, with the same left
        // and width, is merged into it. Merging only lowers the bottom, so the order by top-left
        // holds.
        for (int i = 0; i < count; ++i)
        {
            RectInt32 merged = scans[i];
            for (int j = i + 1; j < count; ++j)
            {
                RectInt32 candidate = scans[j];
                if (candidate.Top > merged.Bottom)
                {
                    break;
                }

                if (candidate.Top == merged.Bottom && candidate.Left == merged.Left && candidate.Width == merged.Width)
                {
                    merged = new RectInt32(merged.Left, merged.Top, merged.Width, candidate.Bottom - merged.Top);
                    for (int k = j + 1; k < count; ++k)
                    {
                        scans[k - 1] = scans[k];
                    }

                    --count;
                    --j;
                }
            }

            scans[i] = merged;
        }

        while (scans.Count > count)
        {
            scans.RemoveAt(scans.Count - 1);
        }
    }

    /// <summary>
    /// For scans sorted by top, the index of the first scan that reaches below
    /// <paramref name="top"/>; scans before it end above the rows from top to bottom and cannot
    /// touch them. The count when there is none.
    /// </summary>
    public static int GetScansRowStartIndex<TList>(TList scans, int top, int bottom)
        where TList : IReadOnlyList<RectInt32>
    {
        int count = scans.Count;
        for (int i = 0; i < count; ++i)
        {
            RectInt32 scan = scans[i];
            if (scan.Top >= bottom)
            {
                return i;
            }

            if (scan.Bottom > top)
            {
                return i;
            }
        }

        return count;
    }

    /// <summary>
    /// Divides non-negative rects by <paramref name="scale"/>, rounding outward (a rect from 3 to
    /// 9 at scale 4 becomes 0 to 3), and adds to <paramref name="dst"/> the union of the results
    /// as scans sorted by top-left.
    /// </summary>
    public static void UnscaleNonNegativeRects<TList>(IReadOnlyList<RectInt32> src, int scale, TList dst)
        where TList : IList<RectInt32>
    {
        var unscaled = new RectInt32[src.Count];
        for (int i = 0; i < unscaled.Length; ++i)
        {
            RectInt32 rect = src[i];
            int left = rect.Left / scale;
            int top = rect.Top / scale;
            int right = (rect.Right + scale - 1) / scale;
            int bottom = (rect.Bottom + scale - 1) / scale;
            unscaled[i] = RectInt32.FromEdges(left, top, right, bottom);
        }

        var scans = new List<RectInt32>(ScansUtil.Union(unscaled));
        SortScansByTopLeft(scans);
        ConsolidateSortedScansInPlace(scans);
        foreach (RectInt32 scan in scans)
        {
            dst.Add(scan);
        }
    }

    /// <summary>
    /// Every pixel of the scans, row by row within each scan.
    /// </summary>
    public static IEnumerable<Point2Int32> ScansToPoints(IEnumerable<RectInt32> scans)
    {
        foreach (RectInt32 scan in scans)
        {
            for (int y = scan.Top; y < scan.Bottom; ++y)
            {
                for (int x = scan.Left; x < scan.Right; ++x)
                {
                    yield return new Point2Int32(x, y);
                }
            }
        }
    }

    /// <summary>
    /// The union of rects that may overlap and come in any order, as non-overlapping scans sorted
    /// by top-left, in a pooled list the caller disposes.
    /// </summary>
    public static PooledNativeList<RectInt32> GetScansForUnionOfUnorganizedRects(IEnumerable<RectInt32> rects)
    {
        PooledNativeList<RectInt32> scans = PooledNativeList<RectInt32>.Get();
        foreach (RectInt32 scan in ScansUtil.Union(rects))
        {
            scans.Add(scan);
        }

        SortScansByTopLeft(scans);
        ConsolidateSortedScansInPlace(scans);
        return scans;
    }
}
