using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Rendering;

internal static class KernelSampleHelpers
{
    /// <summary>
    /// Converts a linear scaling kernel into a point scaling kernel which sample from the same locations.
    /// The weightings for each sample point come from the linear scaling kernel, where the weights summed for
    /// any sample point sharing the same coordinates, will form the final weighting for that point in the output
    /// kernel.
    /// </summary>
    /// <param name="linearSampleInfos">The source linear scaling kernel</param>
    /// <param name="pixelOffset">The texel offset used for the source kernel as well as the to new point scaling kernel.</param>
    /// <returns>The converted point scaling kernel.</returns>
    /// <remarks>This is an extremely dynamic and horrific memory allocation soup.</remarks>
    public static IReadOnlyList<KernelSample> ConvertToPointSampleKernel(this IReadOnlyList<KernelSample> linearSampleInfos, Vector2Double pixelOffset)
    {
        List<KernelSample> baseKernel = new();
        foreach (var value in linearSampleInfos)
        {
            // Removing the offset aligns the floor grid to pixel centres; it is added back to each
            // output point.
            var realCoord = value.XY - pixelOffset;

            double realWeight = value.Weight;

            // TL and BR are the pixel centres on either side of the sample, and each pair of axis
            // weights sums to 1. For example, X = 3.2 gives xTL = 2.5 with weight 0.3 and xBR =
            // 3.5 with weight 0.7. X = 3.5 gives xTL = 3.5 with weight 1 and xBR = 4.5 with weight
            // 0.
            double xTL = Math.Floor(realCoord.X - 0.5) + 0.5;
            double yTL = Math.Floor(realCoord.Y - 0.5) + 0.5;
            double xBR = Math.Floor(realCoord.X + 0.5) + 0.5;
            double yBR = Math.Floor(realCoord.Y + 0.5) + 0.5;

            double xWtTL = 1.0 - (realCoord.X - xTL);
            double yWtTL = 1.0 - (realCoord.Y - yTL);

            double xWtBR = 1.0 - (xBR - realCoord.X);
            double yWtBR = 1.0 - (yBR - realCoord.Y);

            double wtTL = yWtTL * xWtTL;
            double wtTR = yWtTL * xWtBR;
            double wtBL = yWtBR * xWtTL;
            double wtBR = yWtBR * xWtBR;

            baseKernel.Add(new KernelSample(new Vector2Double(xTL, yTL) + pixelOffset, wtTL * realWeight));
            baseKernel.Add(new KernelSample(new Vector2Double(xBR, yTL) + pixelOffset, wtTR * realWeight));
            baseKernel.Add(new KernelSample(new Vector2Double(xTL, yBR) + pixelOffset, wtBL * realWeight));
            baseKernel.Add(new KernelSample(new Vector2Double(xBR, yBR) + pixelOffset, wtBR * realWeight));
        }

        // Remove like points
        var realPoints = baseKernel.Where(v => v.Weight != 0.0).ToList();
        Dictionary<Vector2Double, double> replacementPointCoordsToWeightMap = new();
        foreach (var realPoint in realPoints)
        {
            if (!replacementPointCoordsToWeightMap.TryGetValue(realPoint.XY, out double value))
            {
                value = 0;
            }

            value += realPoint.Weight;

            replacementPointCoordsToWeightMap[realPoint.XY] = value;
        }

        var outputSamplesList = new List<KernelSample>();
        // Walking baseKernel rather than the map emits each merged coordinate once; removing it
        // after use stops repeats. Coordinates that only had zero weight are not in the map and
        // are skipped.
        foreach (var point in baseKernel)
        {
            if (replacementPointCoordsToWeightMap.TryGetValue(point.XY, out double actualWeight))
            {
                outputSamplesList.Add(new KernelSample(point.XY, actualWeight));
                replacementPointCoordsToWeightMap.Remove(point.XY);
            }
        }

        // Output is in row-major order: by Y, then by X.
        return outputSamplesList.OrderBy(v => v.XY.Y).ThenBy(v => v.XY.X).ToList();
    }
}
