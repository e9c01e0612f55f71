/*
 * Extends VisualPropertyMetadata with layout flags. Constructors that take
 * FrameworkPropertyMetadataOptions keep the whole set and pass only the render-related bits to the
 * base class, while AffectsArrange and AffectsMeasure read the stored set. FrameworkElement uses
 * those two properties to decide which property changes invalidate layout.
 */
using PaintDotNet.ObjectModel;
using System.Windows;

namespace PaintDotNet.UI
{
    internal sealed class FrameworkPropertyMetadata
        : VisualPropertyMetadata
    {
        /// <summary>
        /// Remains zero for constructors without options, so both Affects properties report false
        /// for such metadata.
        /// </summary>
        private readonly FrameworkPropertyMetadataOptions flags;

        /// <summary>
        /// Keeps only AffectsRender and the InheritsRenderMask bits, then casts the numeric value
        /// across enums, which assumes those bits have the same values in both enums. For example,
        /// AffectsMeasure | AffectsRender passes only AffectsRender to the base.
        /// </summary>
        private static VisualPropertyMetadataOptions GetVisualPropertyMetadataOptions(FrameworkPropertyMetadataOptions flags)
        {
            var mask =
                FrameworkPropertyMetadataOptions.AffectsRender |
                FrameworkPropertyMetadataOptions.InheritsRenderMask;

            var element3DFlags = flags & mask;
            return (VisualPropertyMetadataOptions)element3DFlags;
        }

        public FrameworkPropertyMetadata(object defaultValue)
            : base(defaultValue)
        {
        }

        /// <summary>
        /// The default value is null.
        /// </summary>
        public FrameworkPropertyMetadata(PropertyChangedCallback propertyChangedCallback)
            : base(null, propertyChangedCallback)
        {
        }

        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags)
            : base(defaultValue, GetVisualPropertyMetadataOptions(flags))
        {
            this.flags = flags;
        }

        public FrameworkPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
            : base(defaultValue, propertyChangedCallback)
        {
        }

        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback)
            : base(defaultValue, GetVisualPropertyMetadataOptions(flags), propertyChangedCallback)
        {
            this.flags = flags;
        }

        public FrameworkPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, SubPropertyChangedCallback subPropertyChangedCallback, CoerceValueCallback coerceValueCallback)
            : base(defaultValue, propertyChangedCallback, subPropertyChangedCallback, coerceValueCallback)
        {
        }

        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback, SubPropertyChangedCallback subPropertyChangedCallback, CoerceValueCallback coerceValueCallback)
            : base(defaultValue, GetVisualPropertyMetadataOptions(flags), propertyChangedCallback, subPropertyChangedCallback, coerceValueCallback)
        {
            this.flags = flags;
        }

        /// <summary>
        /// The equality test requires every bit of the option to be set, not just any of them.
        /// </summary>
        public bool AffectsArrange => (this.flags & FrameworkPropertyMetadataOptions.AffectsArrange) == FrameworkPropertyMetadataOptions.AffectsArrange;
        public bool AffectsMeasure => (this.flags & FrameworkPropertyMetadataOptions.AffectsMeasure) == FrameworkPropertyMetadataOptions.AffectsMeasure;
    }
}
