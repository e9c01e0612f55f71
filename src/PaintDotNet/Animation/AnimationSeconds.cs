using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PaintDotNet.Animation;

/// <summary>
/// A time or duration on the animation clock, in seconds (the unit that UI Animation's timer and
/// transitions use).
/// </summary>
public readonly struct AnimationSeconds
    : IEquatable<AnimationSeconds>,
      IComparable<AnimationSeconds>
{
    private readonly double seconds;

    public double Seconds => this.seconds;

    public AnimationSeconds(double seconds)
    {
        this.seconds = seconds;
    }

    /// <summary>
    /// Implicit, as callers pass durations and offsets as plain numbers of seconds (1.0, 0.5, 0).
    /// </summary>
    public static implicit operator AnimationSeconds(double seconds) => new(seconds);

    public static explicit operator double(AnimationSeconds value) => value.seconds;

    public bool Equals(AnimationSeconds other) => this.seconds.Equals(other.seconds);

    public override bool Equals([NotNullWhen(true)] object? obj) => (obj is AnimationSeconds other) && Equals(other);

    public override int GetHashCode() => this.seconds.GetHashCode();

    public int CompareTo(AnimationSeconds other) => this.seconds.CompareTo(other.seconds);

    public static bool operator ==(AnimationSeconds a, AnimationSeconds b) => a.Equals(b);

    public static bool operator !=(AnimationSeconds a, AnimationSeconds b) => !a.Equals(b);

    public static bool operator <(AnimationSeconds a, AnimationSeconds b) => a.seconds < b.seconds;

    public static bool operator >(AnimationSeconds a, AnimationSeconds b) => a.seconds > b.seconds;

    public static bool operator <=(AnimationSeconds a, AnimationSeconds b) => a.seconds <= b.seconds;

    public static bool operator >=(AnimationSeconds a, AnimationSeconds b) => a.seconds >= b.seconds;

    public override string ToString() => this.seconds.ToString(CultureInfo.InvariantCulture) + "s";
}
