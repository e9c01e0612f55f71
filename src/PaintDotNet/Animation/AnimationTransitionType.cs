namespace PaintDotNet.Animation;

/// <summary>
/// The curve an animated value follows from its current value to the value it is animated to.
/// </summary>
public enum AnimationTransitionType
{
    /// <summary>Starts slowly and speeds up until it reaches the final value.</summary>
    Accelerate,

    /// <summary>Speeds up from rest and slows down again to rest at the final value.</summary>
    Smooth,

    /// <summary>Starts at the value's current speed and slows down to rest at the final value.</summary>
    SmoothStop
}
