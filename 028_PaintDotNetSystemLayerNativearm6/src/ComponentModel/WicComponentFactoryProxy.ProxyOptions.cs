// IObjectRefProxy.ProxyOptions of the proxies declared in WicComponentFactoryProxy.cs: the options each was created with.
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    partial class WicComponentFactoryProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }
}
