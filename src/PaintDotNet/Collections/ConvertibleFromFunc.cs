using PaintDotNet.Functional;

namespace PaintDotNet.Collections
{
    internal struct ConvertibleFromFunc<TIn, TOut>
        : IFunc<TIn, TOut>
        where TOut : struct, IConvertibleFrom<TIn>
    {
        /// <summary>
        /// Starts from a default TOut and lets it convert itself from the argument.
        /// </summary>
        public TOut Invoke(TIn arg1)
        {
            TOut result = default;
            result.ConvertFrom(arg1);
            return result;
        }
    }
}
