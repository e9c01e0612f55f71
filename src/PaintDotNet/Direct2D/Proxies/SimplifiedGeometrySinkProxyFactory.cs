#nullable enable
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;
using PaintDotNet.Rendering;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class SimplifiedGeometrySinkProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new SimplifiedGeometrySinkProxy((ISimplifiedGeometrySink)objectRef, proxyOptions);
        }
    }

}
