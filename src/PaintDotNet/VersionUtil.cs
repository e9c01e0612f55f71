using System;

namespace PaintDotNet;

internal static class VersionUtil
{
    /// <summary>
    /// Version 0.0.0.0, the version of an assembly that does not set one.
    /// </summary>
    public static Version Zero { get; } = new Version(0, 0, 0, 0);
}
