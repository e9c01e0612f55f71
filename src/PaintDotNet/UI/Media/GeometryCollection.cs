using System;
using System.Collections.Generic;
using System.Windows;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Provides a collection of <see cref="Geometry"/> objects.
    /// </summary>
    public sealed class GeometryCollection
        : DependencyCollection<Geometry>
    {
        /// <summary>
        /// Creates a new <see cref="GeometryCollection"/> instance.
        /// </summary>
        public GeometryCollection()
        {
        }

        /// <summary>
        /// Creates a new <see cref="GeometryCollection"/> instance containing the specified <see cref="Geometry"/> objects.
        /// </summary>
        /// <param name="collection">
        /// An enumerable collection from which the <see cref="Geometry"/> objects
        /// are copied.
        /// </param>
        public GeometryCollection(IEnumerable<Geometry> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Creates a new <see cref="GeometryCollection"/> instance containing the specified <see cref="Geometry"/> objects.
        /// </summary>
        /// <param name="collection">
        /// A span from which the <see cref="Geometry"/> objects
        /// are copied.
        /// </param>
        public GeometryCollection(params ReadOnlySpan<Geometry> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Creates a new <see cref="GeometryCollection"/> instance with the specified initial capacity.
        /// </summary>
        /// <param name="capacity">The number of elements that the new collection can initially store.</param>
        public GeometryCollection(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Freezable cloning builds the copy through this override, so it has to return an empty
        /// instance of this exact type; the base then copies the elements into it.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            // The copy starts empty whatever the source capacity was, and its elements are filled
            // in afterwards by the base clone logic.
            return new GeometryCollection();
        }
    }
}
