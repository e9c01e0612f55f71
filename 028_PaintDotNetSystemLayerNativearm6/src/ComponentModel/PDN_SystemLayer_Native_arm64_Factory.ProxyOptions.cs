// IObjectRefProxy.ProxyOptions of the proxies declared in PDN_SystemLayer_Native_arm64_Factory.cs: the options each was created with.
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    partial class AnimationInterpolatorProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class AnimationManagerProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class AnimationStoryboardProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class AnimationTimerProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class AnimationTransitionProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }
}
