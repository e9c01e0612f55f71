using System.Collections.Generic;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// A <see cref="ValueCollection{T}"/> that is specialized to holding <see cref="double"/>s.
    /// </summary>
    public sealed class DoubleCollection
        : ValueCollection<double>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleCollection"/> class.
        /// </summary>
        public DoubleCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleCollection"/> class
        /// that contains the elements of the supplied collection.
        /// </summary>
        /// <param name="collection">The collection whose elements are copied to the new list.</param>
        public DoubleCollection(IEnumerable<double> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleCollection"/> class
        /// that is empty and has the specified initial capacity.
        /// </summary>
        /// <param name="capacity">The number of elements that the new list can initially store.</param>
        public DoubleCollection(int capacity)
            : base(capacity)
        {
        }
    }
}
