// IObjectRefProxy.ProxyOptions of the proxies declared in WicPixelFormatInfo2Proxy.cs: the options each was created with.
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    partial class WicPixelFormatInfo2Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }
}
