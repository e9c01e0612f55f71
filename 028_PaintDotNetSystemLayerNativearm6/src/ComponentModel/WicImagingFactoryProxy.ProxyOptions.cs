// IObjectRefProxy.ProxyOptions of the proxies declared in WicImagingFactoryProxy.cs: the options each was created with.
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    partial class WicImagingFactoryProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }
}
