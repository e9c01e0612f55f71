using System.CodeDom.Compiler;
using PaintDotNet.ComponentModel;
using System.Windows;
using PaintDotNet;
using PaintDotNet.Rendering;
namespace PaintDotNet.DirectWrite.Proxies
{
    [GeneratedCodeAttribute("ObjectRefCodeGen", "4.0.0.0")]
    internal sealed class TextRendererProxyFactory: ObjectRefProxyFactory
    {
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new TextRendererProxy(((ITextRenderer)(objectRef)), proxyOptions);
        }
    }
}
