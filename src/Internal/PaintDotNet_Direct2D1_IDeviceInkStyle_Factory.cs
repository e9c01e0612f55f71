/*
 * Turns a raw COM pointer into a D2D1InkStyle wrapper or proxy with no fallback: a null from that
 * type's TryCreate or TryCreateProxy is returned directly, and no other type is tried.
 */
namespace Internal
{
    internal sealed unsafe class PaintDotNet_Direct2D1_IDeviceInkStyle_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
              void* pUnknown,
              System.Type interfaceType)
        {
            return PaintDotNet.Direct2D1.D2D1InkStyle.TryCreate(
                      (TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
              PaintDotNet.ComponentModel.IObjectRef? innerRef,
              void* pUnknown,
              System.Type interfaceType,
              PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Only the IUnknown* cast happens here. innerRef and proxyOptions reach
            // D2D1InkStyle.TryCreateProxy unchanged.
            return PaintDotNet.Direct2D1.D2D1InkStyle.TryCreateProxy(
                      innerRef,
                      (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                      proxyOptions);
        }
    }
}
