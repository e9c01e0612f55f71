/*
 * Plugs a factory into the COM object-ref machinery whose two creation hooks both return null, so
 * it never builds a proxy or a wrapper for any pointer.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using PdnWic;
using PaintDotNet.Imaging;
using PaintDotNet.ComponentModel;
using PaintDotNet.Windows;

namespace PaintDotNet.SystemLayer.Native.x64.ComponentModel
{
	public sealed class PaintDotNet_Imaging_IDevelopRaw_Factory
		: ComObjectRefFactory
	{
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, global::TerraFX.Interop.Windows.IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Null means no proxy; innerRef, pUnknown and proxyOptions are never read.
            return null;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(global::TerraFX.Interop.Windows.IUnknown* pUnknown, Type interfaceType)
        {
            // Null means no wrapper, even for a non-null pUnknown.
            return null;
        }
    }
}
