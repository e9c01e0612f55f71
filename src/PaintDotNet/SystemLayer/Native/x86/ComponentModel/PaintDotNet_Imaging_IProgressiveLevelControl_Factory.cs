/*
 * Same shape as the other factory: it derives from ComObjectRefFactory and seals both overrides,
 * each returning null regardless of the COM pointer or type passed in.
 */
using System.Diagnostics.Contracts;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed class PaintDotNet_Imaging_IProgressiveLevelControl_Factory : ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, global::TerraFX.Interop.Windows.IUnknown* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return default(global::PaintDotNet.ComponentModel.IObjectRefProxy);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef TryCreateWrapper(global::TerraFX.Interop.Windows.IUnknown* pUnknown, global::System.Type interfaceType)
        {
            // pUnknown is not dereferenced here, so a null or dangling pointer still just yields a
            // null IObjectRef.
            return default(global::PaintDotNet.ComponentModel.IObjectRef);
        }
    }
}
