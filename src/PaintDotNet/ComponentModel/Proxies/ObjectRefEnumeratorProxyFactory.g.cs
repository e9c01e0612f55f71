using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Threading.Tasks;

namespace PaintDotNet.ComponentModel.Proxies
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class ObjectRefEnumeratorProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new ObjectRefEnumeratorProxy((IObjectRefEnumerator)objectRef, proxyOptions);
    }
}
