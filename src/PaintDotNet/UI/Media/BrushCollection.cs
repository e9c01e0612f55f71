/*
 * A collection of brushes built on the dependency collection base; CreateInstanceCore returns a
 * new, empty BrushCollection, which lets the freezable machinery create fresh instances of this
 * same type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// A collection of <see cref="Brush"/> objects.
    /// </summary>
    internal sealed class BrushCollection
        : DependencyCollection<Brush>
    {
        public BrushCollection()
        {
        }

        public BrushCollection(IEnumerable<Brush> collection)
            : base(collection)
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BrushCollection();
        }
    }
}
