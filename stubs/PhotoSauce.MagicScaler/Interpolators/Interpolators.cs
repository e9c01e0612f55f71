// Stand-in for PhotoSauce.MagicScaler.Interpolators (not served here): the kernel contract and the
// kernels the program names.
namespace PhotoSauce.MagicScaler.Interpolators;

/// <summary>A resampling kernel: symmetric, zero at and beyond <see cref="Support"/>.</summary>
public interface IInterpolator
{
    double Support { get; }

    double GetValue(double distance);
}

public sealed class LinearInterpolator : IInterpolator
{
    public double Support => 1d;

    public double GetValue(double d) => d < 1d ? 1d - d : 0d;
}

/// <summary>Mitchell-Netravali family of cubics: B = 0, C = 0.5 is Catmull-Rom, B = 1, C = 0 the B-spline.</summary>
public sealed class CubicInterpolator : IInterpolator
{
    private readonly double p0, p2, p3, q0, q1, q2, q3;

    public CubicInterpolator(double b = 0d, double c = 0.5)
    {
        this.p0 = (6d - 2d * b) / 6d;
        this.p2 = (-18d + 12d * b + 6d * c) / 6d;
        this.p3 = (12d - 9d * b - 6d * c) / 6d;
        this.q0 = (8d * b + 24d * c) / 6d;
        this.q1 = (-12d * b - 48d * c) / 6d;
        this.q2 = (6d * b + 30d * c) / 6d;
        this.q3 = (-b - 6d * c) / 6d;
        this.Support = b == 0d && c == 0d ? 1d : 2d;
    }

    public double Support { get; }

    public double GetValue(double d)
    {
        if (d < 1d)
        {
            return this.p0 + d * d * (this.p2 + d * this.p3);
        }
        if (d < 2d)
        {
            return this.q0 + d * (this.q1 + d * (this.q2 + d * this.q3));
        }
        return 0d;
    }
}

public sealed class LanczosInterpolator : IInterpolator
{
    private readonly int lobes;

    public LanczosInterpolator(int lobes = 3)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(lobes, 1);
        this.lobes = lobes;
    }

    public double Support => this.lobes;

    public double GetValue(double d)
    {
        if (d == 0d)
        {
            return 1d;
        }
        if (d >= this.lobes)
        {
            return 0d;
        }
        double x = Math.PI * d;
        return this.lobes * Math.Sin(x) * Math.Sin(x / this.lobes) / (x * x);
    }
}

/// <summary>The 3-lobed Spline36 kernel, used when the settings name no kernel.</summary>
internal sealed class Spline36Interpolator : IInterpolator
{
    /// <summary>
    /// This kernel class is internal in this stub, while the library declares Spline36Interpolator
    /// public, so code outside the stub cannot create or name it here.
    /// </summary>
    public double Support => 3d;

    public double GetValue(double d)
    {
        if (d < 1d)
        {
            return ((13d / 11d * d - 453d / 209d) * d - 3d / 209d) * d + 1d;
        }
        if (d < 2d)
        {
            d -= 1d;
            return ((-6d / 11d * d + 270d / 209d) * d - 156d / 209d) * d;
        }
        if (d < 3d)
        {
            d -= 2d;
            return ((1d / 11d * d - 45d / 209d) * d + 26d / 209d) * d;
        }
        return 0d;
    }
}
