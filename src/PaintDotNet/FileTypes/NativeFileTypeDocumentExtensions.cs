/*
 * Builds a color profile from a native document's color context, disposing the context once the
 * profile exists.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal static class NativeFileTypeDocumentExtensions
{
    public static IColorProfile GetColorProfile(this INativeFileTypeDocument document)
    {
        using var colorContext = document.GetColorContext();
        return ColorProfile.Create(colorContext);
    }
}
