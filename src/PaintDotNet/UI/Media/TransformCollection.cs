/*
 * Holds Transform items in a dependency collection, the type used for TransformGroup.Children;
 * every constructor only forwards to the base collection, and CreateInstanceCore gives the base a
 * blank instance of this type.
 */
using PaintDotNet.ObjectModel;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    public sealed class TransformCollection
        : DependencyCollection<Transform>
    {
        public TransformCollection()
        {
        }

        public TransformCollection(IEnumerable<Transform> collection)
            : base(collection)
        {
        }

        public TransformCollection(params ReadOnlySpan<Transform> collection)
            : base(collection)
        {
        }

        public TransformCollection(int capacity)
            : base(capacity)
        {
        }

        protected override Freezable CreateInstanceCore() => new TransformCollection();
    }
}
