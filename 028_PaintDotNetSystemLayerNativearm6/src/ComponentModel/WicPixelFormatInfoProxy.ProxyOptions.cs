// IObjectRefProxy.ProxyOptions of the proxies declared in WicPixelFormatInfoProxy.cs: the options each was created with.
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    partial class WicPixelFormatInfoProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }
}
