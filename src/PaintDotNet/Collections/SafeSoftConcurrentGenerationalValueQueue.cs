/*
 * A soft generational collection of disposable struct items stored in SafeConcurrentValueQueue
 * instances; enableGen1 is passed straight to the base constructor.
 */
using System;

namespace PaintDotNet.Collections
{
	internal sealed class SafeSoftConcurrentGenerationalValueQueue<T>
		: SoftGenerationalProducerConsumerCollection<T, SafeConcurrentValueQueue<T>>
		where T : struct, IDisposable
	{
        public SafeSoftConcurrentGenerationalValueQueue(bool enableGen1 = false)
            : base(enableGen1)
        {
        }
    }
}
