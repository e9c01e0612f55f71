namespace PaintDotNet.Tools.Gradient;

/// <summary>
/// The gradient's shape: how a pixel's place between the start and end points is measured. One
/// for each of GradientShapes' shapes.
/// </summary>
internal enum GradientType
{
    Linear,
    LinearReflected,
    Diamond,
    Radial,
    Conical,
}
