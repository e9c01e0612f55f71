/*
 * Turns a raw COM pointer to a Direct2D brush into a managed wrapper or proxy by trying six
 * wrapper types in a fixed order and keeping the first non-null result. TryCreateWrapper and
 * TryCreateProxy walk the same order: solid color, bitmap, linear gradient, radial gradient,
 * image, then plain D2D1Brush. Both methods only cast the pointer and pass it on. Changing the
 * order in one method but not the other could give the same pointer a wrapper of one type and a
 * proxy of another.
 */
namespace Internal
{
    internal sealed unsafe class PaintDotNet_Direct2D1_IDeviceBrush_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// Each nested null check reaches the next candidate only when every earlier one returned
        /// null, so a later candidate never sees a pointer an earlier one accepted. For example, if
        /// the solid color and bitmap attempts return null and D2D1LinearGradientBrush accepts the
        /// pointer, the radial, image and plain brush candidates are never called.
        /// </summary>
        public sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
              void* pUnknown,
              System.Type interfaceType)
        {
            PaintDotNet.ComponentModel.IObjectRef? wrapper;

            wrapper = PaintDotNet.Direct2D1.D2D1SolidColorBrush.TryCreate(
                        (TerraFX.Interop.Windows.IUnknown*)pUnknown);

            if (wrapper is null)
            {
                wrapper = PaintDotNet.Direct2D1.D2D1BitmapBrush1.TryCreate(
                            (TerraFX.Interop.Windows.IUnknown*)pUnknown);

                if (wrapper is null)
                {
                    wrapper = PaintDotNet.Direct2D1.D2D1LinearGradientBrush.TryCreate(
                                (TerraFX.Interop.Windows.IUnknown*)pUnknown);

                    if (wrapper is null)
                    {
                        wrapper = PaintDotNet.Direct2D1.D2D1RadialGradientBrush.TryCreate(
                                    (TerraFX.Interop.Windows.IUnknown*)pUnknown);

                        if (wrapper is null)
                        {
                            wrapper = PaintDotNet.Direct2D1.D2D1ImageBrush.TryCreate(
                                        (TerraFX.Interop.Windows.IUnknown*)pUnknown);

                            // D2D1Brush is tried last, so it only gets a pointer that none of the
                            // five named brush types accepted. If it also returns null, the method
                            // returns null.
                            wrapper ??= PaintDotNet.Direct2D1.D2D1Brush.TryCreate(
                                            (TerraFX.Interop.Windows.IUnknown*)pUnknown);
                        }
                    }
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
            // The ?? chain passes the same innerRef and proxyOptions unchanged to each candidate
            // and stops at the first non-null proxy, in the same order as TryCreateWrapper.
            return PaintDotNet.Direct2D1.D2D1SolidColorBrush.TryCreateProxy(
                    innerRef,
                    (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                    proxyOptions)
                    ?? PaintDotNet.Direct2D1.D2D1BitmapBrush1.TryCreateProxy(
                        innerRef,
                        (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                        proxyOptions)
                        ?? PaintDotNet.Direct2D1.D2D1LinearGradientBrush.TryCreateProxy(
                                innerRef,
                                (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                                proxyOptions)
                            ?? PaintDotNet.Direct2D1.D2D1RadialGradientBrush.TryCreateProxy(
                                innerRef,
                                (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                                proxyOptions)
                                ?? PaintDotNet.Direct2D1.D2D1ImageBrush.TryCreateProxy(
                                    innerRef,
                                    (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                                    proxyOptions)
                                    ?? PaintDotNet.Direct2D1.D2D1Brush.TryCreateProxy(
                                        innerRef,
                                        (TerraFX.Interop.Windows.IUnknown*)pUnknown,
                                        proxyOptions);
        }
    }
}
