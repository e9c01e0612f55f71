using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.ComponentModel.Proxies
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class ValueRefProxyFactory<T>
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new ValueRefProxy<T>((IValueRef<T>)objectRef, proxyOptions);
    }
}
