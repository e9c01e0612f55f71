namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a point on a tone curve, made of an input and an output.
/// </summary>
public record struct RawToneCurvePoint(double Input, double Output);
