using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// The 3 numeric RGB components of a bitmap's white point.
/// </summary>
public record struct WhitePointRgb(int Red, int Green, int Blue);
