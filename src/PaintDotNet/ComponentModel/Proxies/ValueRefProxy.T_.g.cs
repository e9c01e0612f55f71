using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    /// <summary>
    /// Provides proxy objects for instances of <see cref="IValueRef&lt;TValue&gt;"/>.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    public class ValueRefProxy<T>
        : ObjectRefProxy<IValueRef<T>>,
        IValueRef<T>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ValueRefProxy(IValueRef<T> objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
        }

        /// <summary>Gets the value stored in this Ref.</summary>
        public T Value
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Value;
        }
    }
}
