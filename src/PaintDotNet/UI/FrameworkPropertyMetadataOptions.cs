using System;

namespace PaintDotNet.UI
{
    /// <summary>
    /// Option flags of a framework property. The low bits are those of
    /// <see cref="VisualPropertyMetadataOptions"/>; the layout bits above them stay with the
    /// framework metadata.
    /// </summary>
    [Flags]
    internal enum FrameworkPropertyMetadataOptions
    {
        None = 0,
        Inherits = VisualPropertyMetadataOptions.Inherits,
        AffectsRender = VisualPropertyMetadataOptions.AffectsRender,
        AffectsHitTest = VisualPropertyMetadataOptions.AffectsHitTest,
        AffectsPlacement = VisualPropertyMetadataOptions.AffectsPlacement,

        /// <summary>
        /// The visual-level bits other than AffectsRender, passed down with it.
        /// </summary>
        InheritsRenderMask = Inherits | AffectsHitTest | AffectsPlacement,

        AffectsMeasure = 16,
        AffectsArrange = 32,
        AffectsParentRender = 64
    }
}
