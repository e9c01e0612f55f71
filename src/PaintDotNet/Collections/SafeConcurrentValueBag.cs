/*
 * A safe disposable-value collection stored in a ConcurrentBag2, adding only a parameterless
 * constructor.
 */
using System;

namespace PaintDotNet.Collections
{
	internal sealed class SafeConcurrentValueBag<T>
		: SafeProducerConsumerValueCollection<T, ConcurrentBag2<T>>
		where T : struct, IDisposable
	{
        public SafeConcurrentValueBag()
            : base()
        {
        }
    }
}
