using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    internal partial class SoftGenerationalProducerConsumerCollection<T, TCollection>
    {
        /// <summary>
        /// Enumerates a snapshot of the items of every live generation (as CopyTo
        /// does), so adds and takes while enumerating do not disturb it.
        /// </summary>
        private IEnumerator<T> GetEnumeratorImpl()
        {
            T[] items = ((System.Collections.Concurrent.IProducerConsumerCollection<T>)this).ToArray();
            return ((IEnumerable<T>)items).GetEnumerator();
        }
    }
}
