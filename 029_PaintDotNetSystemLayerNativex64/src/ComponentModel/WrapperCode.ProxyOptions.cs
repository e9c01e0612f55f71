// IObjectRefProxy.ProxyOptions of the proxies declared in WrapperCode.cs: the options each was created with.
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.x64.ComponentModel
{
    partial class D2DImageBrushProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DImageSourceProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DImageSourceFromBitmapSourceProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DLayerProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DLinearGradientBrushProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DMeshProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DMultithreadProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DOffsetTransformProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DPathGeometryProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DPathGeometry1Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DPropertiesProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DRadialGradientBrushProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DRectangleGeometryProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DRenderInfoProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DRenderTargetProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DResourceProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DRoundedRectangleGeometryProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DSimplifiedGeometrySinkProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DSolidColorBrushProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DStrokeStyleProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DStrokeStyle1Proxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DSvgDocumentProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DSvgElementProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }
}
