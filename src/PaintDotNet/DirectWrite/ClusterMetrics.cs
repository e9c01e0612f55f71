namespace PaintDotNet.DirectWrite;

/// <summary>
/// The measurements of one glyph cluster of a text layout. Fields follow the native
/// DWRITE_CLUSTER_METRICS (a float, a 16-bit length and 16 bits of flags), so the wrappers can
/// reinterpret the native struct as this one.
/// </summary>
public readonly struct ClusterMetrics
{
    private readonly float width;
    private readonly ushort length;
    /// <summary>
    /// Bit 0: can wrap after; bit 1: whitespace; bit 2: newline; bit 3: soft hyphen; bit 4: right
    /// to left. The other bits are padding.
    /// </summary>
    private readonly ushort flags;

    public float Width => this.width;

    /// <summary>The number of text positions in the cluster.</summary>
    public int Length => this.length;

    public bool CanWrapLineAfter => (this.flags & 0x1) != 0;

    public bool IsWhitespace => (this.flags & 0x2) != 0;

    public bool IsNewline => (this.flags & 0x4) != 0;

    public bool IsSoftHyphen => (this.flags & 0x8) != 0;

    public bool IsRightToLeft => (this.flags & 0x10) != 0;
}
