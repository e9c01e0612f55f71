using System.Drawing;
using System.Runtime.InteropServices;
using PhotoSauce.MagicScaler;
using PhotoSauce.MagicScaler.Experimental;
using Xunit;

namespace Editor.Tests;

// The rules that the program's resampling through MagicScaler rests on: a scale transform averages
// with its kernel, and a conversion processor takes companded sRGB to linear light.
public class ResamplingTests
{
    private static readonly Guid Pbgra128FloatCompanded = new(0xc175220d, 0x375b, 0x48c9, 0x8d, 0xd9, 0x1d, 0x28, 0x24, 0xfe, 0x88, 0xa7);
    private static readonly Guid Pbgra128FloatLinear = new(0xc175220d, 0x375b, 0x48c9, 0x8d, 0xd9, 0x1d, 0x28, 0x24, 0xfe, 0x88, 0xa8);

    private sealed class Row(float[] pixels) : IPixelSource
    {
        public Guid Format => Pbgra128FloatCompanded;
        public int Width => pixels.Length / 4;
        public int Height => 1;

        public void CopyPixels(Rectangle area, int cbStride, Span<byte> buffer) =>
            MemoryMarshal.AsBytes(pixels.AsSpan(area.X * 4, area.Width * 4)).CopyTo(buffer);
    }

    [Fact]
    public unsafe void LinearHalvingAveragesPairsAndSrgbDecodes()
    {
        // B, G, R, A: grey levels 0, 0.2, 0.6, 1 (opaque); halving widens the tent to 2 samples each side
        float[] src = [0, 0, 0, 1, .2f, .2f, .2f, 1, .6f, .6f, .6f, 1, 1, 1, 1, 1];
        IPixelSource half = TransformFactory.CreateScaleTransform(new Row(src), 2, 1, InterpolationSettings.Linear);
        float[] dst = new float[8];
        half.CopyPixels(new Rectangle(0, 0, 2, 1), 32, MemoryMarshal.AsBytes(dst.AsSpan()));
        Assert.Equal(0.15f, dst[0], 4); // tent over 4 samples, edge clamped: (0*1 + .2*.75 + .6*.25) / 2
        Assert.Equal(0.75f, dst[4], 4);
        Assert.Equal(1f, dst[7], 4);

        IPixelProcessor toLinear = TransformFactory.CreateConversionProcessor(Pbgra128FloatCompanded, Pbgra128FloatLinear, null, null);
        float[] px = [.5f, .5f, .5f, 1], lin = new float[4];
        fixed (float* pIn = px, pOut = lin)
        {
            toLinear.Process((byte*)pIn, 16, (byte*)pOut, 16);
        }
        Assert.Equal(0.2140f, lin[0], 3);
        Assert.Equal(1f, lin[3], 4);
    }
}
