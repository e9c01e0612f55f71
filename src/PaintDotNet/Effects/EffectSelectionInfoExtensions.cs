/*
 * Yields the selection's render scans cut to a clip rectangle, for rendering only the part of a
 * selection inside one tile or region.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Effects
{
    public static class EffectSelectionInfoExtensions
    {
        /// <summary>
        /// Being an iterator, it validates and reads RenderScans only when enumeration starts, not
        /// at the call.
        /// </summary>
        public static IEnumerable<RectInt32> GetRenderScansClipped(
            this IEffectSelectionInfo selectionInfo,
            RectInt32 clipRect)
        {
            Validate.IsNotNull(selectionInfo);

            IReadOnlyList<RectInt32> scans = selectionInfo.RenderScans;
            int scansStart = scans.GetScansRowStartIndex(clipRect.Y);

            for (int i = scansStart; i < scans.Count; ++i)
            {
                RectInt32 scan = scans[i];

                // Scans are ordered by row, so the first scan at or below the clip's bottom ends
                // the search.
                if (scan.Y >= clipRect.Bottom)
                {
                    yield break;
                }

                // Example: scan X 0..5, clip X 5..9 is not skipped here since Right equals Left,
                // but its intersection has no area and is dropped below.
                if (scan.Left >= clipRect.Right || scan.Right < clipRect.Left)
                {
                    continue;
                }

                RectInt32 renderScan = RectInt32.Intersect(scan, clipRect);

                if (!renderScan.HasArea)
                {
                    continue;
                }

                yield return renderScan;
            }
        }
    }
}
