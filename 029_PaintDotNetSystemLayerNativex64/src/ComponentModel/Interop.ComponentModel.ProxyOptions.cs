// IObjectRefProxy.ProxyOptions of the proxies declared in Interop.ComponentModel.cs: the options each was created with.
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.x64.ComponentModel
{
    partial class UIATransitionFactoryRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class UIATransitionLibraryRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class UIAVariableRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class ComObjectRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class ObjectRefEnumerableProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class PropertyBag2RefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class StringEnumerableRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DBitmapBrushRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DBitmapBrush1RefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DBitmapRenderTargetRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DBlendTransformRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DBorderTransformRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DBoundsAdjustmentTransformRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DBrushRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DColorContextRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DCommandListRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DConcreteTransformRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DDCRenderTargetRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DDeviceRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DDevice1RefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DDevice2RefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DDeviceBitmapRefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }

    partial class D2DDeviceBitmap1RefProxy
    {
        public ObjectRefProxyOptions ProxyOptions => this.m_proxyOptions;
    }
}
