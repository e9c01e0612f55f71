using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <c>D2D1_MAP_OPTIONS</c>.
/// </summary>
[Flags]
public enum MapOptions
{
    None = 0,
    /// <summary>
    /// Flags: Read and Write combine. Discard lets existing contents be dropped.
    /// </summary>
    Read = 1,
    Write = 2,
    Discard = 4,
}
