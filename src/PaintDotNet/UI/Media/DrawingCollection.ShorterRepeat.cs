/*
 * DrawingCollection is a dependency collection of Drawing items. CreateInstanceCore returns an
 * empty DrawingCollection for Freezable cloning.
 */
using PaintDotNet.ObjectModel;
using System.Collections.Generic;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal sealed class DrawingCollection
        : DependencyCollection<Drawing>
    {
        public DrawingCollection() 
            : base()
        {
        }

        public DrawingCollection(IEnumerable<Drawing> drawings) 
            : base(drawings)
        {
        }

        /// <summary>
        /// The capacity only presizes the storage; the collection starts empty.
        /// </summary>
        public DrawingCollection(int capacity) 
            : base(capacity)
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DrawingCollection();
        }
    }
}
