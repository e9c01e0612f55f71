/*
 * Proxy over IPropertyBag2VarTypes. Its single method checks the proxy's disposal and then
 * forwards to the wrapped reference, returning the success flag and out value unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IPropertyBag2VarTypesProxy
        : ObjectRefProxy<IPropertyBag2VarTypes>
        , IPropertyBag2VarTypes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPropertyBag2VarTypesProxy(IPropertyBag2VarTypes objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped reference at construction.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetVarType(int index, out ushort varType)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetVarType(index, out varType);
        }
    }
}
