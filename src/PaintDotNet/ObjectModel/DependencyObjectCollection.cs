/*
 * A WPF freezable collection that holds any kind of DependencyObject; it adds only constructors
 * and the factory Freezable needs to make a new empty instance when copying.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// A collection of any <see cref="DependencyObject"/>s.
    /// </summary>
    internal sealed class DependencyObjectCollection
        : DependencyCollection<DependencyObject>
    {
        public DependencyObjectCollection()
        {
        }

        public DependencyObjectCollection(IEnumerable<DependencyObject> collection)
            : base(collection)
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DependencyObjectCollection();
        }
    }
}
