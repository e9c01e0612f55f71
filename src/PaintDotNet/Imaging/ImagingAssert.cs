using System.Collections.Generic;
using System.Diagnostics;

namespace PaintDotNet.Imaging;

/// <summary>
/// Debug-only checks of the imaging code (DeviceColorContextFactoryExtensions names it Imaging_Assert).
/// </summary>
internal static class ImagingAssert
{
    [Conditional("DEBUG")]
    public static void Equal<T>(T expected, T actual)
    {
        Debug.Assert(EqualityComparer<T>.Default.Equals(expected, actual), $"Expected {expected}, got {actual}");
    }
}
