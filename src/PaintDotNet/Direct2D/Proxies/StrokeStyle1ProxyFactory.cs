using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class StrokeStyle1ProxyFactory : ObjectRefProxyFactory
    {
        /// <param name="objectRef">The <see cref="IObjectRef"/> to wrap.</param>
        /// <param name="proxyOptions">The option flags for this proxy.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new StrokeStyle1Proxy((IStrokeStyle1)objectRef, proxyOptions);
        }
    }
}
