/*
 * Derives from ComObjectRefFactory but both overrides return null, so every proxy or wrapper
 * request it receives yields nothing, whatever pointer or type is passed.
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
	public sealed class PaintDotNet_Imaging_IProgressiveLevelControl_Factory
		: ComObjectRefFactory
	{
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, global::TerraFX.Interop.Windows.IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // None of the four arguments are used; the result is null every time.
            return null;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(global::TerraFX.Interop.Windows.IUnknown* pUnknown, Type interfaceType)
        {
            // Null here too, so pUnknown is never wrapped.
            return null;
        }
    }
}
