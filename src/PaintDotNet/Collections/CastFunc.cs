/*
 * Casts through object, so numeric and user-defined conversions don't apply; mismatches throw.
 */
using PaintDotNet.Functional;

namespace PaintDotNet.Collections
{
    internal struct CastFunc<TIn, TOut>
        : IFunc<TIn, TOut>
    {
        public TOut Invoke(TIn arg1)
        {
            return (TOut)(object)arg1;
        }
    }
}
