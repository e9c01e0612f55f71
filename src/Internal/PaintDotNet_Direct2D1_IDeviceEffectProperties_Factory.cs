/*
 * Wraps or proxies a COM pointer by trying D2D1Effect first and D2D1Properties second, and keeps
 * the first non-null result, or returns null if neither accepts it. Both methods use this order,
 * so a pointer either type could take is given to D2D1Effect, and D2D1Properties only sees what
 * D2D1Effect declined.
 */
namespace Internal
{
    internal sealed unsafe class PaintDotNet_Direct2D1_IDeviceEffectProperties_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
              void* pUnknown,
              System.Type interfaceType)
        {
            PaintDotNet.ComponentModel.IObjectRef? wrapper;

            wrapper = PaintDotNet.Direct2D1.D2D1Effect.TryCreate(
                        (TerraFX.Interop.Windows.IUnknown*)pUnknown);

            // The ??= runs D2D1Properties.TryCreate only after D2D1Effect returned null, and its
            // result, null included, is returned.
            wrapper ??= PaintDotNet.Direct2D1.D2D1Properties.TryCreate(
                            (TerraFX.Interop.Windows.IUnknown*)pUnknown);

            return wrapper;
        }

        public sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
              PaintDotNet.ComponentModel.IObjectRef? innerRef,
              void* pUnknown,
              System.Type interfaceType,
              PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // The same innerRef and proxyOptions go to both candidates. D2D1Properties is asked
            // only when D2D1Effect gives no proxy.
            return PaintDotNet.Direct2D1.D2D1Effect.TryCreateProxy(
                    innerRef,
                    (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                    proxyOptions)
                    ?? PaintDotNet.Direct2D1.D2D1Properties.TryCreateProxy(
                        innerRef,
                        (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                        proxyOptions);
        }
    }
}
