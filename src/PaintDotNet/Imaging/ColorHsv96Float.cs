using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PaintDotNet.Imaging;

/// <summary>
/// A color as hue (degrees, 0 to 360), saturation and value (both percent, 0 to 100), the form
/// that <see cref="ColorRgb96Float.ToHsv"/> returns.
/// </summary>
[Serializable]
public readonly struct ColorHsv96Float
    : IEquatable<ColorHsv96Float>
{
    private readonly float hue;
    private readonly float saturation;
    private readonly float value;

    public float Hue => this.hue;

    public float Saturation => this.saturation;

    public float Value => this.value;

    public ColorHsv96Float(float hue, float saturation, float value)
    {
        this.hue = hue;
        this.saturation = saturation;
        this.value = value;
    }

    /// <summary>
    /// The RGB color with channels in 0..1. Hue is taken modulo 360; grays (saturation 0) have
    /// all three channels equal to the value.
    /// </summary>
    public ColorRgb96Float ToRgb()
    {
        float v = this.value / 100;
        float s = this.saturation / 100;
        float c = v * s;
        float h = this.hue % 360;
        if (h < 0)
        {
            h += 360;
        }

        // The hue falls in one of six 60-degree sectors; x is the middle channel's share there.
        float hp = h / 60;
        float x = c * (1 - MathF.Abs((hp % 2) - 1));
        (float r, float g, float b) = (int)hp switch
        {
            0 => (c, x, 0f),
            1 => (x, c, 0f),
            2 => (0f, c, x),
            3 => (0f, x, c),
            4 => (x, 0f, c),
            _ => (c, 0f, x)
        };

        float m = v - c;
        return new ColorRgb96Float(r + m, g + m, b + m);
    }

    public bool Equals(ColorHsv96Float other) =>
        this.hue == other.hue && this.saturation == other.saturation && this.value == other.value;

    public override bool Equals([NotNullWhen(true)] object? obj) => obj is ColorHsv96Float other && Equals(other);

    public static bool operator ==(ColorHsv96Float a, ColorHsv96Float b) => a.Equals(b);

    public static bool operator !=(ColorHsv96Float a, ColorHsv96Float b) => !a.Equals(b);

    public override int GetHashCode() => HashCodeUtil.CombineHashCodes(this.hue.GetHashCode(), this.saturation.GetHashCode(), this.value.GetHashCode());

    public override string ToString() => string.Create(CultureInfo.InvariantCulture, $"{this.hue}, {this.saturation}, {this.value}");
}
