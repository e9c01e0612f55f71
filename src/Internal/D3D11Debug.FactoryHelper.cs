/*
 * Gives the interop layer a way to get a managed D3D11Debug wrapper or proxy from a raw COM
 * pointer, through that class's Try methods alone.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191

namespace Internal
{
    internal sealed class PaintDotNet_Direct3D11_ID3D11Debug_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// Casts the pointer to IUnknown* and returns TryCreate's outcome, null when it declines.
        /// </summary>
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return PaintDotNet.Direct3D11.D3D11Debug.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same single candidate, with innerRef and proxyOptions forwarded untouched.
        /// </summary>
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Direct3D11.D3D11Debug.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
