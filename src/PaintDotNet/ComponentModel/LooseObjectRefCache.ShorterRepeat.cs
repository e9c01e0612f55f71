/*
 * Specializes the three-parameter cache for the case where the key provider and the key are one
 * and the same value. Subclasses supply only the one-argument CreateValue. The sealed overrides
 * pass the provider through unchanged as the key and route value creation to that method.
 */
using PaintDotNet.Runtime;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.ComponentModel
{
    internal abstract class LooseObjectRefCache<TKey, TValue>
        : LooseObjectRefCache<TKey, TKey, TValue>,
          ITrimmable
        where TValue : class, IObjectRef
    {
        /// <summary>
        /// Builds the cached value for a key, and is the only factory a subclass has to implement.
        /// </summary>
        protected abstract TValue CreateValue(TKey key);

        protected sealed override TKey CreateKey(TKey keyProvider) => keyProvider;

        /// <summary>
        /// Ignores the provider, which CreateKey makes identical to the key here.
        /// </summary>
        protected sealed override TValue CreateValue(TKey keyProvider, TKey key) => CreateValue(key);

        protected LooseObjectRefCache(
            string name,
            ILooseReferenceAllocator looseValueRefAllocator,
            ObjectRefProxyOptions? wrapperOptions = ObjectRefProxyOptions.Default)
            : base(
                name,
                looseValueRefAllocator,
                wrapperOptions)
        {
        }

        protected LooseObjectRefCache(
            string name,
            IEqualityComparer<TKey> keyComparer,
            ILooseReferenceAllocator looseValueRefAllocator,
            ObjectRefProxyOptions? wrapperOptions = ObjectRefProxyOptions.Default)
            : base(
                name,
                keyComparer,
                looseValueRefAllocator,
                wrapperOptions)
        {
        }
    }
}
