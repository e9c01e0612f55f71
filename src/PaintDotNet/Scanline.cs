namespace PaintDotNet;

/// <summary>
/// A one-pixel-high run of pixels: Length pixels starting at (X, Y).
/// </summary>
public readonly record struct Scanline(int X, int Y, int Length);
