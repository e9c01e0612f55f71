// IObjectRefProxy.ProxyOptions of the proxies declared in WicMetadataQueryWriterProxy.cs: the options each was created with.
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    partial class WicMetadataQueryWriterProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }
}
