namespace PaintDotNet.Direct2D1;

/// <summary>
/// How the edges of a gradient mesh patch are antialiased; the values are those of
/// <c>D2D1_PATCH_EDGE_MODE</c>.
/// </summary>
public enum PatchEdgeMode
{
    Aliased = 0,
    Antialiased = 1,

    /// <summary>
    /// Aliased, with the patch grown by a quarter pixel so that neighbouring patches leave no seam.
    /// </summary>
    AliasedInflated = 2,
}
