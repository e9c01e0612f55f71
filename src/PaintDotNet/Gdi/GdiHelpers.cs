namespace PaintDotNet.Gdi;

/// <summary>
/// GDI helpers that the Gdi classes import statically.
/// </summary>
internal static class GdiHelpers
{
}
