namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// Specifies how the color property supports alpha (per-pixel transparency).
    /// </summary>
    public enum ManagedColorPropertyAlphaMode
    {
        /// <summary>
        /// Opaque colors only -- the user can just pick RGB, and the A is implicitly set to 255.
        /// </summary>
        OpaqueOnly = 3,

        /// <summary>
        /// The user can pick RGB and A (alpha composites).
        /// </summary>
        SupportsAlpha = 2,

        // The names the effects and the colour wheel control use.
        Ignore = 0, // alpha is neither shown nor used
        IgnoreForUI = 1, // alpha is kept in the value but not shown
        Straight = SupportsAlpha,
        Show = SupportsAlpha,
        NoAlpha = OpaqueOnly,
    }
}
