using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    /// <summary>
    /// Builds an InlineObjectProxy; the cast throws InvalidCastException if the object passed in is
    /// not an IInlineObject.
    /// </summary>
    internal sealed class InlineObjectProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new InlineObjectProxy((IInlineObject)objectRef, proxyOptions);
        }
    }
}
