/*
 * Presents the visual children of a parent Visual as an IList<T>. The collection stores nothing
 * itself, and every member forwards to the parent's child methods, so reads always reflect the
 * parent's current children. The constructor calls the parent's VerifyAccess, so the collection
 * must be created on the parent's thread. VisualCollection is the closed form for plain Visual
 * children.
 */
using PaintDotNet.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace PaintDotNet.UI
{
    internal sealed class VisualCollection
        : VisualCollectionBase<Visual>
    {
        public VisualCollection(Visual parent)
            : base(parent)
        {
        }
    }

    internal abstract class VisualCollectionBase<T>
        : DispatcherObject,
          IList<T>,
          IReadOnlyList<T> where T : Visual
    {
        private Visual parent;

        internal VisualCollectionBase(Visual parent)
        {
            Validate.IsNotNull(parent, nameof(parent));

            parent.VerifyAccess();

            this.parent = parent;
        }

        public int IndexOf(T item)
        {
            return this.parent.IndexOfVisualChild(item);
        }

        public void Insert(int index, T item)
        {
            this.parent.InsertVisualChild(index, item);
        }

        public void RemoveAt(int index)
        {
            this.parent.RemoveVisualChildAt(index);
        }

        public T this[int index]
        {
            // The cast throws InvalidCastException if a child is not a T.
            get => (T)this.parent.GetVisualChild(index);

            set
            {
                this.VerifyAccess();

                // The upper bound is Count - 1, so this setter can only replace an existing child
                // and never append; when there are no children, every index fails.
                Validate.IsClamped(index, 0, this.parent.VisualChildrenCount - 1, nameof(index));

                // Assigning the child that is already at that position does nothing. Otherwise the
                // old child is removed and the new one is inserted at the same index.
                if (this.parent.GetVisualChild(index) != value)
                {
                    this.parent.RemoveVisualChildAt(index);
                    this.parent.InsertVisualChild(index, value);
                }
            }
        }

        public void Add(T item)
        {
            this.parent.AddVisualChild(item);
        }

        public void Clear()
        {
            // Removes from the end each time, so no remaining child has to shift; with three
            // children, indices 2, 1 and 0 are removed in turn.
            while (this.parent.VisualChildrenCount > 0)
            {
                this.parent.RemoveVisualChildAt(this.parent.VisualChildrenCount - 1);
            }
        }

        public bool Contains(T item)
        {
            return this.parent.ContainsVisualChild(item);
        }

        /// <summary>
        /// There is no bounds check here, so the array must have Count free slots starting at
        /// arrayIndex or the array write throws.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            int c = this.parent.VisualChildrenCount;
            for (int i = 0; i < c; ++i)
            {
                var element = (T)this.parent.GetVisualChild(i);
                array[arrayIndex + i] = element;
            }
        }

        public int Count => this.parent.VisualChildrenCount;

        public bool IsReadOnly => false;

        public bool Remove(T item)
        {
            // Checking membership first lets a non-child return false instead of reaching
            // RemoveVisualChild.
            if (this.parent.ContainsVisualChild(item))
            {
                this.parent.RemoveVisualChild(item);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The iterator is lazy and reads children only while it is enumerated; the using block
        /// disposes the child enumerator even when the caller stops early.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            using (var visualChildren = this.parent.GetVisualChildrenEnumerator())
            {
                while (visualChildren.MoveNext())
                {
                    var visual = (T)visualChildren.Current;
                    yield return visual;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
