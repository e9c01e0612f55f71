/*
 * A sealed collection of doubles built on ValueCollection<double>. Each constructor passes its
 * argument to the base: none, an enumerable, a span that params lets callers list inline, or a
 * starting capacity.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.ObjectModel
{
    public sealed class DoubleCollection
        : ValueCollection<double>
    {
        public DoubleCollection()
        {
        }

        public DoubleCollection(
            IEnumerable<double> collection)
            : base(collection)
        {
        }

        public DoubleCollection(
            params ReadOnlySpan<double> collection)
            : base(collection)
        {
        }

        public DoubleCollection(
            int capacity)
            : base(capacity)
        {
        }
    }
}
