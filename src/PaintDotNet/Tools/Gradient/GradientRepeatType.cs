namespace PaintDotNet.Tools.Gradient;

/// <summary>
/// What the gradient does past its end point: stops (the end colour continues), starts over, or
/// runs back and forth; one for each of GradientRepeaters' repeaters.
/// </summary>
internal enum GradientRepeatType
{
    NoRepeat,
    RepeatWrapped,
    RepeatReflected,
}
