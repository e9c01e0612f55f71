/*
 * Turns a raw COM pointer into a managed D2D1TransformedGeometry, either as a plain wrapper or as
 * a proxy over an existing reference. It simply forwards to that class's Try methods.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_ITransformedGeometry_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// Casts the pointer to IUnknown* for TryCreate; when TryCreate yields null, so does this
        /// method.
        /// </summary>
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return PaintDotNet.Direct2D1.D2D1TransformedGeometry.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Forwards innerRef and proxyOptions together with the cast pointer; interfaceType is not
        /// read.
        /// </summary>
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Direct2D1.D2D1TransformedGeometry.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
