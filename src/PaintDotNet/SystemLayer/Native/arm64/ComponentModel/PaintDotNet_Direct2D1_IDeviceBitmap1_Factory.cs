/*
 * Maps a native COM pointer to a managed IDeviceBitmap1 proxy or wrapper with a single attempt per
 * method. IDeviceBitmap1 is the type the IDeviceBitmap factory prefers, and nothing more specific
 * is tried here.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Direct2D1_IDeviceBitmap1_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// The inner reference and options pass straight through, and a null result is returned
        /// unchanged.
        /// </summary>
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy __res = default(IObjectRefProxy);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateProxy3<PaintDotNet.Direct2D1.IDeviceBitmap1>(innerRef, pUnknown, proxyOptions);
            }
            return __res;
        }
        /// <summary>
        /// Builds the wrapper from the raw pointer in one step.
        /// </summary>
        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef __res = default(IObjectRef);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateWrapper3<PaintDotNet.Direct2D1.IDeviceBitmap1>(pUnknown);
            }
            return __res;
        }
    }
}
