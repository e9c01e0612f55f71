// IObjectRefProxy.ProxyOptions of the proxies declared in WICBitmapLockT.cs: the options each was created with.
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    partial class WicBitmapLockAlpha8Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockIndexed8Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockBgr24Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockBgr32Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockBgr48Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockBgra32Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockBgra64Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockPbgra32Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockPbgra64Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockPrgba32Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockPrgba64Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockPrgba128FloatProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockRgba32Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockRgba64Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class WicBitmapLockRgba128FloatProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }
}
