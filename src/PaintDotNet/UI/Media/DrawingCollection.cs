/*
 * A typed dependency collection of drawings, used as the children of DrawingGroup; its
 * constructors pass straight through to the base collection.
 */
using PaintDotNet.ObjectModel;
using System;
using System.Windows;
using System.Collections.Generic;

namespace PaintDotNet.UI.Media;

internal sealed class DrawingCollection
    : DependencyCollection<Drawing>
{
    public DrawingCollection()
    {
    }

    public DrawingCollection(IEnumerable<Drawing> drawings)
        : base(drawings)
    {
    }

    public DrawingCollection(params ReadOnlySpan<Drawing> drawings)
        : base(drawings)
    {
    }

    public DrawingCollection(int capacity)
        : base(capacity)
    {
    }

    /// <summary>
    /// Supplies a fresh empty instance of this exact type.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
        return new DrawingCollection();
    }
}
