/*
 * Turns a raw COM pointer into a D2D1ColorContext1 wrapper or proxy with no fallback: whatever
 * that type's TryCreate or TryCreateProxy returns, null included, is passed straight back to the
 * caller.
 */
namespace Internal
{
    internal sealed unsafe class PaintDotNet_Direct2D1_IDeviceColorContext_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
              void* pUnknown,
              System.Type interfaceType)
        {
            return PaintDotNet.Direct2D1.D2D1ColorContext1.TryCreate(
                      (TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
              PaintDotNet.ComponentModel.IObjectRef? innerRef,
              void* pUnknown,
              System.Type interfaceType,
              PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // The pointer is only cast to IUnknown*, and innerRef and proxyOptions go through
            // unchanged, so all proxy behavior comes from D2D1ColorContext1.
            return PaintDotNet.Direct2D1.D2D1ColorContext1.TryCreateProxy(
                      innerRef,
                      (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                      proxyOptions);
        }
    }
}
