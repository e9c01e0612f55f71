/*
 * Defines the abstract contract for factories that turn a raw IUnknown pointer and a requested
 * interface type into a managed object reference. The reference is either a plain wrapper, or a
 * proxy over an existing inner reference shaped by proxy options.
 */
using System;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public abstract class ComObjectRefFactory
    {
        public ComObjectRefFactory()
        {
        }

        public abstract unsafe PaintDotNet.ComponentModel.IObjectRefProxy TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            global::TerraFX.Interop.Windows.IUnknown* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions);

        public abstract unsafe PaintDotNet.ComponentModel.IObjectRef TryCreateWrapper(
            global::TerraFX.Interop.Windows.IUnknown* pUnknown,
            Type interfaceType);
    }
}
