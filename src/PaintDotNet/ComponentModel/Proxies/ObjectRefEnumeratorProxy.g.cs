using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    /// <summary>
    /// Provides proxy objects for instances of <see cref="IObjectRefEnumerator"/>.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    public class ObjectRefEnumeratorProxy
        : ObjectRefProxy<IObjectRefEnumerator>,
        IObjectRefEnumerator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ObjectRefEnumeratorProxy(IObjectRefEnumerator objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Creates a shallow copy.
        /// </summary>
        /// <returns>The cloned object.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public object Clone()
        {
            return innerRefT.Clone();
        }

        /// <summary>
        /// Gets the element in the collection at the current position of the
        /// enumerator.
        /// </summary>
        public IObjectRef Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Current;
        }

        object System.Collections.IEnumerator.Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((System.Collections.IEnumerator)innerRefT).Current;
        }

        /// <summary>
        /// Advances the enumerator to the next element of the collection.
        /// </summary>
        /// <returns>True if the enumerator was successfully advanced to the next
        /// element, or false if the enumerator has passed the end of the
        /// collection.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool MoveNext()
        {
            return innerRefT.MoveNext();
        }

        /// <summary>
        /// Sets the enumerator to its initial position, which is before the first
        /// element in the collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Reset()
        {
            innerRefT.Reset();
        }
    }
}
