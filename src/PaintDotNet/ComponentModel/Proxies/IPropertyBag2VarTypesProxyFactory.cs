/*
 * Builds an IPropertyBag2VarTypesProxy; the direct cast throws InvalidCastException when the
 * reference does not implement IPropertyBag2VarTypes.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IPropertyBag2VarTypesProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IPropertyBag2VarTypesProxy((IPropertyBag2VarTypes)objectRef, proxyOptions);
        }
    }
}
