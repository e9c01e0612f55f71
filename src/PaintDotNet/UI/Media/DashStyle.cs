using PaintDotNet.ObjectModel;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Represents the dashing style for a pen.
    /// </summary>
    public sealed class DashStyle
        : DependencyResource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashStyle" /> class.
        /// </summary>
        public DashStyle()
        {
            // Dashes must never be null, because the setter rejects null, so the parameterless
            // constructor starts it with an empty collection, which means a solid line.
            Dashes = new DoubleCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashStyle" /> class.
        /// </summary>
        /// <param name="dashes">The dashes to copy from.</param>
        public DashStyle(IEnumerable<double> dashes)
        {
            // The input is copied into a new collection, so later changes to the source sequence
            // do not affect this style.
            Dashes = new(dashes);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashStyle" /> class.
        /// </summary>
        /// <param name="dashes">The dashes to copy from.</param>
        /// <param name="offset">The initial offset for the dash style.</param>
        public DashStyle(IEnumerable<double> dashes, double offset)
        {
            Dashes = new(dashes);
            Offset = offset;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashStyle" /> class.
        /// </summary>
        /// <param name="dashes">The dashes to copy from.</param>
        public DashStyle(params ReadOnlySpan<double> dashes)
        {
            Dashes = new(dashes);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashStyle" /> class.
        /// </summary>
        /// <param name="dashes">The dashes to copy from.</param>
        /// <param name="offset">The initial offset for the dash style.</param>
        public DashStyle(ReadOnlySpan<double> dashes, double offset)
        {
            Dashes = new(dashes);
            Offset = offset;
        }

        /// <summary>
        /// A dash style is solid only with a zero offset and no dash entries; a nonzero offset
        /// alone is enough to make it non-solid.
        /// </summary>
        internal bool IsSolid
        {
            get => Offset == 0 &&
                   (Dashes is null ||
                    Dashes.Count == 0);
        }

        /// <summary>
        /// Gets or sets a collection of numeric values that represent a series of dashes for a <see cref="Pen" />.
        /// </summary>
        /// <value>The collection of numeric values that represent the dash pattern.</value>
        public DoubleCollection Dashes
        {
            get => (DoubleCollection)GetValue(DashesProperty).NotNull();
            set => SetValue(DashesProperty, value.NotNull());
        }

        /// <summary>
        /// Identifies the <see cref="Dashes" /> dependency property.
        /// </summary>
        /// <returns>The <see cref="DependencyProperty" /> that identifies the <see cref="Dashes" /> property.</returns>
        public static readonly DependencyProperty DashesProperty =
            DependencyProperty.Register(
                nameof(Dashes),
                typeof(DoubleCollection),
                typeof(DashStyle),
                new PropertyMetadata());

        /// <summary>
        /// Gets or sets the dash offset.
        /// </summary>
        /// <value>The offset in dash-lengths to the start of the dash sequence. The default value is 0.</value>
        public double Offset
        {
            // Offset is measured in dash-lengths, as the Dashes values are, not in device units.
            get => (double)GetValue(OffsetProperty).NotNull();
            set => SetValue(OffsetProperty, value.GetBoxed());
        }

        /// <summary>
        /// Identifies the <see cref="Offset"/> dependency property.
        /// </summary>
        /// <returns>The identifier for the <see cref="OffsetProperty" /> dependency property.</returns>
        public static readonly DependencyProperty OffsetProperty =
            DependencyProperty.Register(
                nameof(Offset),
                typeof(double),
                typeof(DashStyle),
                new PropertyMetadata(0.0.GetBoxed()));
    }
}
