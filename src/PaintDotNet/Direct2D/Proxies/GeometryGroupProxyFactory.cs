using System.Runtime.CompilerServices;

#pragma warning disable // if not disabled, there will be lots of useless warnings

namespace PaintDotNet.Direct2D.Proxies
{
    [System.CodeDom.Compiler.GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class GeometryGroupProxyFactory : PaintDotNet.ComponentModel.ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override PaintDotNet.ComponentModel.ObjectRefProxy CreateProxy(PaintDotNet.ComponentModel.IObjectRef objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return new GeometryGroupProxy((PaintDotNet.Direct2D.IGeometryGroup)objectRef, proxyOptions);;
        }
    }
}
