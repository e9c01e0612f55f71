using System.Collections.Generic;
using System.Reflection;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

/// <summary>
/// The lookup tables of Curves as CurvesGpuEffect makes them on the CPU: the token's control points
/// mapped onto 0..1 (its ConvertFromLegacyCurve), interpolated by monotonic cubic pieces and
/// sampled into 1024 entries.
/// </summary>
public class CurvesTests
{
    private static float[] CreateTable(SortedList<int, int> legacyCurve)
    {
        MethodInfo convert = typeof(CurvesGpuEffect).GetMethod("ConvertFromLegacyCurve", BindingFlags.NonPublic | BindingFlags.Static)!;
        var curve = (IReadOnlyList<Point2Double>)convert.Invoke(null, [legacyCurve])!;
        float[] table = new float[256 * 4];
        FunctionInterpolator.Create(FunctionInterpolationMode.MonotonicCubic, curve).CreateLookupTable<float>(table, 0.0, 1.0);
        return table;
    }

    [Fact]
    public void TheCurveNeverOvershootsItsPointsAndAFlatStretchStaysFlat()
    {
        // A steep rise to (26, 230) then a slow one to (255, 255): a plain cubic through these
        // would rise above 1 after the knee.
        float[] steep = CreateTable(new SortedList<int, int> { { 0, 0 }, { 26, 230 }, { 255, 255 } });
        for (int i = 1; i < steep.Length; ++i)
        {
            Assert.True(steep[i] >= steep[i - 1]);
            Assert.True(steep[i] <= 1.0f);
        }

        // Equal outputs at 64 and 192: everything between them is that output.
        float[] flat = CreateTable(new SortedList<int, int> { { 0, 0 }, { 64, 128 }, { 192, 128 }, { 255, 255 } });
        for (int i = 257; i <= 770; ++i)
        {
            Assert.Equal(128 / 255.0, flat[i], 1e-6);
        }
    }
}
