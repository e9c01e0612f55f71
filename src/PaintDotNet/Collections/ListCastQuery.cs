/*
 * Holds a list and turns it into a list of another element type by wrapping it in a ListSelector.
 * The three methods differ only in the selector type that does the per-item conversion.
 */
using System.Collections.Generic;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;

namespace PaintDotNet.Collections
{
    internal struct ListCastQuery<T>
    {
        private IList<T> items;

        /// <summary>
        /// The selector is CastFunc, and its default value is used as the instance, so no converter
        /// object is supplied by the caller.
        /// </summary>
        public IList<TResult> ToSlow<TResult>()
        {
            return new ListSelector<T, TResult, CastFunc<T, TResult>>(
                this.items,
                default);
        }

        /// <summary>
        /// The constraint restricts TResult to structs that implement IConvertibleFrom of T, and
        /// conversion goes through ConvertibleFromFunc.
        /// </summary>
        public IList<TResult> To<TResult>()
            where TResult : struct, IConvertibleFrom<T>
        {
            return new ListSelector<T, TResult, ConvertibleFromFunc<T, TResult>>(
                this.items,
                default);
        }

        /// <summary>
        /// The caller supplies the selector instance here, so any state it carries is used for
        /// every element.
        /// </summary>
        public IList<TResult> With<TSelector, TResult>(TSelector selector)
            where TSelector : IFunc<T, TResult>
        {
            return new ListSelector<T, TResult, TSelector>(
                this.items, 
                selector);
        }

        public ListCastQuery(IList<T> items)
        {
            Validate.IsNotNull(items, nameof(items));
            this.items = items;
        }
    }
}
