using System.Runtime.CompilerServices;

#pragma warning disable // if not disabled, there will be lots of useless warnings

namespace PaintDotNet.Direct2D.Proxies
{
    [System.CodeDom.Compiler.GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class GradientStopCollectionProxyFactory : PaintDotNet.ComponentModel.ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override PaintDotNet.ComponentModel.ObjectRefProxy CreateProxy(PaintDotNet.ComponentModel.IObjectRef objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return new GradientStopCollectionProxy((PaintDotNet.Direct2D.IGradientStopCollection)objectRef, proxyOptions);;
        }
    }
}
