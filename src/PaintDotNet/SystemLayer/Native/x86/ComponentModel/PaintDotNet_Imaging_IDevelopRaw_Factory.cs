/*
 * A COM object-reference factory whose two creation hooks return null for every input, so a caller
 * asking it for a proxy or a wrapper gets none and must handle null.
 */
using System.Diagnostics.Contracts;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed class PaintDotNet_Imaging_IDevelopRaw_Factory : ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, global::TerraFX.Interop.Windows.IUnknown* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // default of an interface type is null; innerRef, pUnknown, interfaceType and
            // proxyOptions are never read.
            return default(global::PaintDotNet.ComponentModel.IObjectRefProxy);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef TryCreateWrapper(global::TerraFX.Interop.Windows.IUnknown* pUnknown, global::System.Type interfaceType)
        {
            return default(global::PaintDotNet.ComponentModel.IObjectRef);
        }
    }
}
