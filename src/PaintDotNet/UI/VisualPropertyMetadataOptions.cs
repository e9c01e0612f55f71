using System;

namespace PaintDotNet.UI
{
    /// <summary>
    /// Option flags of a visual property. Inherits has the same bit as in
    /// HierarchicalPropertyMetadataOptions, and the framework options reuse these bits, so the
    /// option sets convert by masking and casting.
    /// </summary>
    [Flags]
    internal enum VisualPropertyMetadataOptions
    {
        None = 0,
        Inherits = 1,
        AffectsRender = 2,
        AffectsHitTest = 4,
        AffectsPlacement = 8
    }
}
