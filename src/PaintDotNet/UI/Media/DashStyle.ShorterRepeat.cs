/*
 * DashStyle is a resource that describes a dash pattern as a DoubleCollection of lengths plus a
 * starting offset. IsSolid reports when the style leaves nothing to dash.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.UI.Media
{
    public sealed class DashStyle 
        : DependencyResource
    {
        /// <summary>
        /// The metadata gives Dashes no default value, so it is null until a constructor or caller
        /// assigns one. IsSolid allows for null.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DashesProperty =
            System.Windows.DependencyProperty.Register(
                nameof(Dashes),
                typeof(DoubleCollection),
                typeof(DashStyle),
                new System.Windows.PropertyMetadata((System.Windows.PropertyChangedCallback)null));

        public static readonly System.Windows.DependencyProperty OffsetProperty =
            System.Windows.DependencyProperty.Register(
                nameof(Offset),
                typeof(double),
                typeof(DashStyle),
                new System.Windows.PropertyMetadata(DoubleUtil.GetBoxed(0.0)));

        /// <summary>
        /// The default style has an empty collection and offset 0, so IsSolid is true.
        /// </summary>
        public DashStyle()
        {
            this.Dashes = new DoubleCollection();
        }

        /// <summary>
        /// The given sequence is wrapped in a new DoubleCollection, and the offset is stored as
        /// given.
        /// </summary>
        public DashStyle(IEnumerable<double> dashes, double offset)
        {
            this.Dashes = new DoubleCollection(dashes);
            this.Offset = offset;
        }

        internal bool IsSolid
        {
            // Both conditions must hold. Offset 1.0 with no dashes gives false, and offset 0 with
            // dashes {2, 2} also gives false.
            get => this.Offset == 0.0 && (this.Dashes is null || this.Dashes!.Count == 0);
        }

        public DoubleCollection Dashes
        {
            get => (DoubleCollection)this.GetValue(DashesProperty);
            set => this.SetValue(DashesProperty, value);
        }

        public double Offset
        {
            get => (double)this.GetValue(OffsetProperty);
            set => this.SetValue(OffsetProperty, DoubleUtil.GetBoxed(value));
        }
    }
}
