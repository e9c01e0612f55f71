/*
 * Filters a wrapped sequence by runtime type. Is yields the items that are U, cast to U, and IsNot
 * yields the rest unchanged. Both are iterators, so the base sequence is walked again on every
 * enumeration.
 */
using System.Collections.Generic;

namespace PaintDotNet.Internal
{
    internal sealed class WhereTypeEnumerableQuery<T>
        : PaintDotNet.Collections.IWhereTypeEnumerableQuery<T>
    {
        private readonly IEnumerable<T> baseEnumerable;

        public IEnumerable<U> Is<U>()
            where U : T
        {
            foreach (var itemT in this.baseEnumerable)
            {
                // A null item fails the is test, so Is drops nulls and IsNot keeps them.
                if (itemT is U)
                {
                    yield return (U)itemT;
                }
            }
        }

        public IEnumerable<T> IsNot<U>()
            where U : T
        {
            foreach (var itemT in this.baseEnumerable)
            {
                if (!(itemT is U))
                {
                    yield return itemT;
                }
            }
        }

        public WhereTypeEnumerableQuery(IEnumerable<T> baseEvent)
        {
            this.baseEnumerable = baseEvent;
        }
    }
}
