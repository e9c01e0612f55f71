using PaintDotNet.UI.Media;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// A brush of the brush tools: its identity (ID, name, category), the unit-sized geometry of its
    /// cursor, and the renderer that draws a stroke with the brush settings in effect.
    /// </summary>
    internal abstract class PdnBrush
    {
        /// <summary>
        /// The display name comes from the string resources; a name they lack (null) shows as empty.
        /// </summary>
        protected PdnBrush(string? displayName, BrushCategory category)
        {
            this.DisplayName = displayName ?? string.Empty;
            this.Category = category;
        }

        /// <summary>
        /// The ID a brush factory makes this brush from again.
        /// </summary>
        public abstract string ID { get; }

        public string DisplayName { get; }

        public BrushCategory Category { get; }

        public virtual string ToolTipText => this.DisplayName;

        /// <summary>
        /// The outline of the brush at size 1, centred on the origin; the cursor scales it to the
        /// brush size.
        /// </summary>
        public Geometry CreateCursorUnitGeometry()
        {
            return OnCreateCursorUnitGeometry();
        }

        protected abstract Geometry OnCreateCursorUnitGeometry();

        /// <summary>
        /// A renderer for the given settings' values (by setting path: brush size, hardness,
        /// spacing, antialiasing, ...).
        /// </summary>
        public BrushRenderer CreateRenderer(IReadOnlyDictionary<string, object> rendererSettings)
        {
            ArgumentNullException.ThrowIfNull(rendererSettings);
            return OnCreateRenderer(rendererSettings);
        }

        protected abstract BrushRenderer OnCreateRenderer(IReadOnlyDictionary<string, object> rendererSettings);
    }
}
