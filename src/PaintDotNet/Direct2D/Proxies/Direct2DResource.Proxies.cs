using PaintDotNet.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.0.0.0")]
    internal sealed class Direct2DDeviceResourceProxyFactory
        : ObjectRefProxyFactory
    {
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new Direct2DDeviceResourceProxy((IDeviceResource)objectRef, proxyOptions);
        }
    }

    [GeneratedCode("ObjectRefCodeGen", "4.0.0.0")]
    public class Direct2DDeviceResourceProxy
        : ObjectRefProxy<IDeviceResource>,
          IDeviceResource
    {
        public Direct2DDeviceResourceProxy(IDeviceResource objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public virtual IDirect2DFactory Factory
        {
            get
            {
                return this.innerRefT.Factory;
            }
        }
    }
}
