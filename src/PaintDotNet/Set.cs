using System;
using System.Collections;
using System.ComponentModel; // EditorBrowsable

namespace PaintDotNet
{
    /// <summary>
    /// Represents a set of objects. Adding an object to the set will prevent duplicates.
    /// </summary>
    /// <remarks>Create a subclass of this and give it an indexer to have a strongly typed object set class.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use System.Collections.Generic.HashSet<T> instead")]
    [Serializable]
    public class Set
        : ICloneable, ICollection
    {
        /// <summary>
        /// Members are the keys; every stored value is null.
        /// </summary>
        private Hashtable hashtable;

        public void Add(object item)
        {
            try
            {
                // A duplicate throws ArgumentException rather than being ignored, and null throws
                // ArgumentNullException.
                this.hashtable.Add(item, null);
            }

            catch (ArgumentNullException ane)
            {
                throw ane;
            }

            catch (ArgumentException ae)
            {
                throw ae;
            }
        }

        public void Remove(object item)
        {
            try
            {
                // Removing an item that is not present does nothing; null throws.
                this.hashtable.Remove(item);
            }

            catch (ArgumentNullException ane)
            {
                throw ane;
            }
        }

        public bool Contains(object item)
        {
            try
            {
                return this.hashtable.ContainsKey(item);
            }

            catch (ArgumentNullException ane)
            {
                throw ane;
            }
        }

        public Set()
        {
            this.hashtable = new Hashtable(); 
        }

        /// <summary>
        /// A duplicate in the source makes Add throw, so the constructor fails.
        /// </summary>
        public Set(IEnumerable cloneMe)
        {
            this.hashtable = new Hashtable();

            foreach (object item in cloneMe)
            {
                this.Add(item);
            }
        }

        public static Set<T> Create<T>(params T[] items)
        {
            return new Set<T>(items);
        }

        private Set(Set copyMe)
        {
            // Copies the table only; the member objects are shared with the original.
            this.hashtable = (Hashtable)copyMe.hashtable.Clone();
        }
        /// <summary>
        /// Gets an enumerator that can be used to fetch all the objects contained in this set.
        /// </summary>
        /// <returns>An IEnumerator object</returns>
        public IEnumerator GetEnumerator()
        {
            // The order follows the hashtable, not the order of insertion.
            return this.hashtable.Keys.GetEnumerator();
        }

        /// <summary>
        /// Creates a shallow copy of this Set.
        /// Calling Clone() will result in having a new set in which you can add and contain items, but
        /// they are the same as the items in the set which is being cloned.
        /// </summary>
        /// <returns>A shallow copy of this Set.</returns>
        public object Clone()
        {
            return new Set(this);
        }

        /// <summary>
        /// Implemented because of ICollection.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                // There is no internal locking. Callers sharing a set across threads lock on
                // SyncRoot, which is the set itself.
                return false;
            }
        }

        /// <summary>
        /// Implemented because of ICollection.
        /// </summary>
        public int Count
        {
            get
            {
                return hashtable.Count;
            }
        }

        /// <summary>
        /// Implemented because of ICollection. Does the same thing as ToArray(Type type).
        /// </summary>
        /// <param name="array">The array to copy the items to.</param>
        /// <param name="index">The 0-based index to be used when copying the items.</param>
        public void CopyTo(Array array, int index)
        {
            // Items written before a failure stay in the array. An array too short to hold Count
            // items from index throws partway through.
            int arrayIndex = index;

            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            foreach (object item in this)
            {
                try
                {
                    array.SetValue(item, arrayIndex);
                }

                catch (ArgumentException ae)
                {
                    throw ae;
                }

                catch (IndexOutOfRangeException ioore)
                {
                    throw ioore;
                }

                ++arrayIndex;
            }
        }

        /// <summary>
        /// Implemented because of ICollection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Converts this Set to an object array.
        /// </summary>
        /// <returns>An object array containing the items in this set.</returns>
        public object[] ToArray()
        {
            // An empty set returns without allocating a new array.
            if (this.Count == 0)
            {
                return Array.Empty<object>();
            }

            object[] temp = new object[this.Count];
            int index = 0;

            foreach (object item in this)
            {
                temp[index] = item;
                ++index;
            }

            return temp;
        }

        /// <summary>
        /// Converts this Set to an array which has its element type set to the specified type.
        /// </summary>
        /// <param name="type">The type of elements that the returned array should contain.</param>
        /// <returns>An array that has the same items as this Set.</returns>
        /// <exception cref="ArgumentException">If any of the items cannot be converted to the specified type.</exception>
        public Array ToArray(Type type)
        {
            // With a zero count this yields a zero-length array of the requested element type.
            Array temp = Array.CreateInstance(type, this.Count);
            int index = 0;

            foreach (object item in this)
            {
                temp.SetValue(item, index);
                ++index;
            }

            return temp;
        }
    }
}
