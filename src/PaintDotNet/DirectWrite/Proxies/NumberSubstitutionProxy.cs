using System.CodeDom.Compiler;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using System.Windows;
using PaintDotNet;
using PaintDotNet.DirectWrite.Proxies;
using PaintDotNet.Rendering;
using PaintDotNet.DirectWrite;
namespace PaintDotNet.DirectWrite.Proxies
{
    [GeneratedCodeAttribute("ObjectRefCodeGen", "4.0.0.0")]
    public class NumberSubstitutionProxy: ObjectRefProxy<INumberSubstitution>, INumberSubstitution
    {
        public NumberSubstitutionProxy(INumberSubstitution objectRef, ObjectRefProxyOptions proxyOptions): 
                base(objectRef, proxyOptions)
        {
        }
    }
}
