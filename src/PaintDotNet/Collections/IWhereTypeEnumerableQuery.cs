using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// Filters a sequence by the runtime type of its items.
    /// </summary>
    public interface IWhereTypeEnumerableQuery<T>
    {
        /// <summary>
        /// The items that are of type <typeparamref name="U"/>, cast to it.
        /// </summary>
        IEnumerable<U> Is<U>()
            where U : T;

        /// <summary>
        /// The items that are not of type <typeparamref name="U"/>.
        /// </summary>
        IEnumerable<T> IsNot<U>()
            where U : T;
    }
}
