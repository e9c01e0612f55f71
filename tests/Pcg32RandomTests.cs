using PaintDotNet.Effects.Gpu;
using Xunit;

namespace Editor.Tests;

// The mosaic layouts rest on Pcg32Random giving the reference PCG32 sequence for a seed.
public class Pcg32RandomTests
{
    [Fact]
    public void FollowsTheReferenceSequenceAndBoundsDraws()
    {
        // The reference generator seeded with (42, 54) starts with these six numbers.
        var rng = new Pcg32Random(42, 54);
        uint[] expected = [0xa15c02b7, 0x7b47f409, 0xba1d3330, 0x83d2f293, 0xbfa4784b, 0xcbed606e];
        foreach (uint value in expected)
        {
            Assert.Equal(value, rng.Next());
        }

        // Bounded draws stay below the bound, and a shuffle bound of 1 always gives 0.
        var bounded = new Pcg32Random(7);
        for (int i = 0; i < 1000; ++i)
        {
            Assert.InRange(bounded.Next(3), 0u, 2u);
        }
        Assert.Equal(0u, bounded.Next(1));
    }
}
