/*
 * A typed, freezable collection of text formatting extents; it can start empty, from a sequence,
 * from a span or with a set capacity, and freezable copies are created as this same collection
 * type.
 */
using System.Collections.Generic;
using System.Windows;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media;

internal sealed class TextFormattingExtentCollection
    : DependencyCollection<TextFormattingExtent>
{
    public TextFormattingExtentCollection()
    {
    }

    public TextFormattingExtentCollection(IEnumerable<TextFormattingExtent> collection)
        : base(collection)
    {
    }

    public TextFormattingExtentCollection(params ReadOnlySpan<TextFormattingExtent> collection)
        : base(collection)
    {
    }

    public TextFormattingExtentCollection(int capacity)
        : base(capacity)
    {
    }

    protected override Freezable CreateInstanceCore() => new TextFormattingExtentCollection();
}
