/*
 * Turns a raw COM pointer to a Direct2D image into a wrapper or proxy by trying D2D1Bitmap1,
 * D2D1Effect, D2D1CommandList and then the plain D2D1Image, and keeping the first non-null result.
 * TryCreateWrapper and TryCreateProxy share this order, so a change to one should be mirrored in
 * the other to keep a pointer's wrapper and proxy types matched. If all four return null, so does
 * the method.
 */
namespace Internal
{
    internal sealed unsafe class PaintDotNet_Direct2D1_IDeviceImage_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
              void* pUnknown,
              System.Type interfaceType)
        {
            PaintDotNet.ComponentModel.IObjectRef? wrapper;

            wrapper = PaintDotNet.Direct2D1.D2D1Bitmap1.TryCreate(
                        (TerraFX.Interop.Windows.IUnknown*)pUnknown);

            // Each nested check moves on only after a null. For example, a pointer that
            // D2D1Bitmap1 and D2D1Effect decline but D2D1CommandList accepts gets a
            // D2D1CommandList wrapper, and D2D1Image is never called.
            if (wrapper is null)
            {
                wrapper = PaintDotNet.Direct2D1.D2D1Effect.TryCreate(
                            (TerraFX.Interop.Windows.IUnknown*)pUnknown);

                if (wrapper is null)
                {
                    wrapper = PaintDotNet.Direct2D1.D2D1CommandList.TryCreate(
                                (TerraFX.Interop.Windows.IUnknown*)pUnknown);

                    // D2D1Image is the last candidate, so it receives only pointers that the
                    // bitmap, effect and command list types all declined.
                    wrapper ??= PaintDotNet.Direct2D1.D2D1Image.TryCreate(
                                    (TerraFX.Interop.Windows.IUnknown*)pUnknown);
                }
            }

            return wrapper;
        }

        public sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
              PaintDotNet.ComponentModel.IObjectRef? innerRef,
              void* pUnknown,
              System.Type interfaceType,
              PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // innerRef and proxyOptions are forwarded unchanged to each candidate, and the ??
            // chain stops at the first non-null proxy, in the same bitmap, effect, command list,
            // image order as TryCreateWrapper.
            return PaintDotNet.Direct2D1.D2D1Bitmap1.TryCreateProxy(
                    innerRef,
                    (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                    proxyOptions)
                    ?? PaintDotNet.Direct2D1.D2D1Effect.TryCreateProxy(
                        innerRef,
                        (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                        proxyOptions)
                        ?? PaintDotNet.Direct2D1.D2D1CommandList.TryCreateProxy(
                            innerRef,
                            (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                            proxyOptions)
                            ?? PaintDotNet.Direct2D1.D2D1Image.TryCreateProxy(
                                innerRef,
                                (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                                proxyOptions);
        }
    }
}
