// Stand-in for PhotoSauce.MagicScaler.Experimental (not served here): colour profile handles made
// from ICC profile bytes. Matrix/TRC profiles (RGB: rXYZ/gXYZ/bXYZ with rTRC/gTRC/bTRC; grey: kTRC)
// are read; a profile of another kind (LUT-based) is taken as sRGB.
using System.Buffers.Binary;

namespace PhotoSauce.MagicScaler.Experimental;

/// <summary>A parsed colour profile, handed to the transform factory.</summary>
public interface IColorProfileHandle
{
}

public static class ColorProfileHandle
{
    public static IColorProfileHandle Create(ReadOnlySpan<byte> profileBytes) => IccProfile.Parse(profileBytes);
}

/// <summary>A tone response curve: companded value to linear light and back.</summary>
internal abstract class ToneCurve
{
    public abstract double ToLinear(double v);

    public abstract double FromLinear(double v);

    public virtual bool IsLinear => false;
}

internal sealed class IdentityCurve : ToneCurve
{
    public static readonly IdentityCurve Instance = new();
    public override double ToLinear(double v) => v;
    public override double FromLinear(double v) => v;
    public override bool IsLinear => true;
}

/// <summary>ICC parametric curve, function types 0 to 4 (type 3 with sRGB's parameters is the sRGB curve).
/// Negative values mirror the curve; values above 1 follow it.</summary>
internal sealed class ParametricCurve : ToneCurve
{
    private readonly double g, a = 1, b, c, d = double.NegativeInfinity, e, f;

    public static readonly ParametricCurve Srgb = new(3, [2.4, 1 / 1.055, 0.055 / 1.055, 1 / 12.92, 0.04045]);

    public ParametricCurve(int type, double[] p)
    {
        this.g = p[0];
        switch (type)
        {
            case 0: this.d = 0; break;
            case 1: this.a = p[1]; this.b = p[2]; this.d = -this.b / this.a; break;          // below d: 0
            case 2: this.a = p[1]; this.b = p[2]; this.e = p[3]; this.d = -this.b / this.a; this.f = this.e; break;
            case 3: this.a = p[1]; this.b = p[2]; this.c = p[3]; this.d = p[4]; break;
            case 4: this.a = p[1]; this.b = p[2]; this.c = p[3]; this.d = p[4]; this.e = p[5]; this.f = p[6]; break;
            default: throw new NotSupportedException($"parametric curve type {type}");
        }
        if (type == 2) { this.c = 0; }
    }

    public override bool IsLinear => this.g == 1 && this.a == 1 && this.b == 0 && this.e == 0 && (this.d <= 0 || this.c == 1);

    public override double ToLinear(double v)
    {
        double s = Math.Sign(v);
        v = Math.Abs(v);
        double r = v >= this.d ? Math.Pow(Math.Max(this.a * v + this.b, 0), this.g) + this.e : this.c * v + this.f;
        return s * r;
    }

    public override double FromLinear(double v)
    {
        double s = Math.Sign(v);
        v = Math.Abs(v);
        double knee = this.d <= 0 || double.IsNegativeInfinity(this.d) ? double.NegativeInfinity : Math.Pow(Math.Max(this.a * this.d + this.b, 0), this.g) + this.e;
        double r;
        if (v >= knee || this.c == 0)
        {
            r = (Math.Pow(Math.Max(v - this.e, 0), 1 / this.g) - this.b) / this.a;
        }
        else
        {
            r = (v - this.f) / this.c;
        }
        return s * r;
    }
}

/// <summary>ICC sampled curve (a 'curv' table of 16-bit samples), clamped to 0..1.</summary>
internal sealed class TableCurve : ToneCurve
{
    private readonly double[] table;

    public TableCurve(double[] table) => this.table = table;

    public override double ToLinear(double v)
    {
        v = Math.Clamp(v, 0, 1) * (this.table.Length - 1);
        int i = Math.Min((int)v, this.table.Length - 2);
        double t = v - i;
        return this.table[i] + (this.table[i + 1] - this.table[i]) * t;
    }

    public override double FromLinear(double v)
    {
        v = Math.Clamp(v, this.table[0], this.table[^1]);
        int lo = 0, hi = this.table.Length - 1;
        while (hi - lo > 1)
        {
            int mid = (lo + hi) / 2;
            if (this.table[mid] <= v) { lo = mid; } else { hi = mid; }
        }
        double span = this.table[hi] - this.table[lo];
        double t = span > 0 ? (v - this.table[lo]) / span : 0;
        return (lo + t) / (this.table.Length - 1);
    }
}

/// <summary>A matrix/TRC or grey profile, as the conversions need it.</summary>
internal sealed class IccProfile : IColorProfileHandle
{
    // sRGB primaries adapted to the D50 connection space, as in the common sRGB ICC profiles
    public static readonly IccProfile Srgb = new(
        [ParametricCurve.Srgb, ParametricCurve.Srgb, ParametricCurve.Srgb],
        new double[,] { { 0.4360747, 0.3850649, 0.1430804 }, { 0.2225045, 0.7168786, 0.0606169 }, { 0.0139322, 0.0971045, 0.7141733 } },
        isGrey: false);

    public IccProfile(ToneCurve[] curves, double[,]? toXyz, bool isGrey)
    {
        this.Curves = curves;
        this.ToXyz = toXyz;
        this.IsGrey = isGrey;
    }

    /// <summary>B, G, R order is not used here: index 0 is red, 1 green, 2 blue (grey: one curve three times).</summary>
    public ToneCurve[] Curves { get; }

    public double[,]? ToXyz { get; }

    public bool IsGrey { get; }

    public static IccProfile Parse(ReadOnlySpan<byte> p)
    {
        if (p.Length < 132)
        {
            return Srgb;
        }
        uint space = BinaryPrimitives.ReadUInt32BigEndian(p.Slice(16));
        int count = (int)BinaryPrimitives.ReadUInt32BigEndian(p.Slice(128));
        var tags = new Dictionary<string, (int Offset, int Size)>();
        for (int i = 0; i < count && 132 + i * 12 + 12 <= p.Length; i++)
        {
            ReadOnlySpan<byte> entry = p.Slice(132 + i * 12, 12);
            string sig = System.Text.Encoding.ASCII.GetString(entry.Slice(0, 4));
            tags[sig] = ((int)BinaryPrimitives.ReadUInt32BigEndian(entry.Slice(4)), (int)BinaryPrimitives.ReadUInt32BigEndian(entry.Slice(8)));
        }

        try
        {
            if (space == 0x47524159 /* 'GRAY' */ && tags.TryGetValue("kTRC", out var k))
            {
                ToneCurve curve = ReadCurve(p, k.Offset);
                return new IccProfile([curve, curve, curve], null, isGrey: true);
            }
            if (space == 0x52474220 /* 'RGB ' */
                && tags.TryGetValue("rXYZ", out var rx) && tags.TryGetValue("gXYZ", out var gx) && tags.TryGetValue("bXYZ", out var bx)
                && tags.TryGetValue("rTRC", out var rt) && tags.TryGetValue("gTRC", out var gt) && tags.TryGetValue("bTRC", out var bt))
            {
                var m = new double[3, 3];
                int col = 0;
                foreach (var t in new[] { rx, gx, bx })
                {
                    for (int row = 0; row < 3; row++)
                    {
                        m[row, col] = S15Fixed16(p.Slice(t.Offset + 8 + row * 4));
                    }
                    col++;
                }
                return new IccProfile([ReadCurve(p, rt.Offset), ReadCurve(p, gt.Offset), ReadCurve(p, bt.Offset)], m, isGrey: false);
            }
        }
        catch (ArgumentOutOfRangeException)
        {
        }
        return Srgb;
    }

    private static double S15Fixed16(ReadOnlySpan<byte> b) => BinaryPrimitives.ReadInt32BigEndian(b) / 65536d;

    private static ToneCurve ReadCurve(ReadOnlySpan<byte> p, int offset)
    {
        uint type = BinaryPrimitives.ReadUInt32BigEndian(p.Slice(offset));
        if (type == 0x63757276 /* 'curv' */)
        {
            int n = (int)BinaryPrimitives.ReadUInt32BigEndian(p.Slice(offset + 8));
            if (n == 0)
            {
                return IdentityCurve.Instance;
            }
            if (n == 1)
            {
                double gamma = BinaryPrimitives.ReadUInt16BigEndian(p.Slice(offset + 12)) / 256d;
                return gamma == 1d ? IdentityCurve.Instance : new ParametricCurve(0, [gamma]);
            }
            var table = new double[n];
            for (int i = 0; i < n; i++)
            {
                table[i] = BinaryPrimitives.ReadUInt16BigEndian(p.Slice(offset + 12 + i * 2)) / 65535d;
            }
            return new TableCurve(table);
        }
        if (type == 0x70617261 /* 'para' */)
        {
            int fn = BinaryPrimitives.ReadUInt16BigEndian(p.Slice(offset + 8));
            int np = fn switch { 0 => 1, 1 => 3, 2 => 4, 3 => 5, 4 => 7, _ => throw new NotSupportedException() };
            var prm = new double[np];
            for (int i = 0; i < np; i++)
            {
                prm[i] = S15Fixed16(p.Slice(offset + 12 + i * 4));
            }
            var curve = new ParametricCurve(fn, prm);
            return curve.IsLinear ? IdentityCurve.Instance : curve;
        }
        throw new NotSupportedException("tone curve type");
    }
}
