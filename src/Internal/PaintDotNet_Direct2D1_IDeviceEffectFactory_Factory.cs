/*
 * Wraps or proxies a COM pointer by trying D2D1DeviceContext6 and then D2D1EffectContext2, and
 * returns the first non-null result, or null when both decline. The wrapper and proxy methods
 * share this order, so a pointer that either type could take goes to D2D1DeviceContext6 first in
 * both.
 */
namespace Internal
{
    internal sealed unsafe class PaintDotNet_Direct2D1_IDeviceEffectFactory_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
              void* pUnknown,
              System.Type interfaceType)
        {
            PaintDotNet.ComponentModel.IObjectRef? wrapper;

            wrapper = PaintDotNet.Direct2D1.D2D1DeviceContext6.TryCreate(
                        (TerraFX.Interop.Windows.IUnknown*)pUnknown);

            // D2D1EffectContext2 is reached only when D2D1DeviceContext6 returned null. If it also
            // returns null, the method returns null.
            wrapper ??= PaintDotNet.Direct2D1.D2D1EffectContext2.TryCreate(
                            (TerraFX.Interop.Windows.IUnknown*)pUnknown);

            return wrapper;
        }

        public sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
              PaintDotNet.ComponentModel.IObjectRef? innerRef,
              void* pUnknown,
              System.Type interfaceType,
              PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Both candidates get the same innerRef and proxyOptions, and the ?? stops at the
            // first non-null proxy, matching TryCreateWrapper's order.
            return PaintDotNet.Direct2D1.D2D1DeviceContext6.TryCreateProxy(
                    innerRef,
                    (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                    proxyOptions)
                    ?? PaintDotNet.Direct2D1.D2D1EffectContext2.TryCreateProxy(
                        innerRef,
                        (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                        proxyOptions);
        }
    }
}
