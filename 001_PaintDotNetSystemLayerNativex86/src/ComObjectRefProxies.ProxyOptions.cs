// IObjectRefProxy.ProxyOptions of the proxies declared in ComObjectRefProxies.cs: the options each was created with.
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    partial class TessellationSinkRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class TransformRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class TransformedGeometryRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class TransformedImageSourceRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class TransformGraphRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class TransformNodeRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D3D11DeviceRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D3D11DeviceChildRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D3D11DeviceContextRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteFactoryRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteFontRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteFontCollectionRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteFontFamilyRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteFontListRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteGdiInteropRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteInlineObjectRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteLocalizedStringsRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteTextFormatRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteTextLayoutRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteTextRenderingParamsRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DWriteTypographyRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DxgiAdapterRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class DxgiAdapter1RefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }
}
