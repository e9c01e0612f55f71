namespace PaintDotNet.Animation;

/// <summary>
/// Why an animated value changed: it was set directly, or a running animation moved it.
/// </summary>
public enum AnimatedValueChangedReason
{
    /// <summary>The value was set (Value or RawValue), which also stops any running animation.</summary>
    ValueSet,

    /// <summary>A running animation moved the value on one of its ticks.</summary>
    Animation
}
