/*
 * A collection of formatting extents whose CreateInstanceCore returns a new, empty collection of
 * this same sealed type.
 */
using PaintDotNet.ObjectModel;
using System.Collections.Generic;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal sealed class TextFormattingExtentCollection
        : DependencyCollection<TextFormattingExtent>
    {
        public TextFormattingExtentCollection()
        {
            // Empty
        }

        public TextFormattingExtentCollection(IEnumerable<TextFormattingExtent> collection)
            : base(collection)
        {
        }

        public TextFormattingExtentCollection(int capacity)
            : base(capacity)
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TextFormattingExtentCollection();
        }

    }
}
