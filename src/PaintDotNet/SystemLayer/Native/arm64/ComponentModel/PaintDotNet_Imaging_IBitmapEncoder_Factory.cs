/*
 * Turns a native COM pointer into an encoder wrapper or proxy by handing it to a matching
 * ComObjectRef helper and returning whatever that helper produces.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Encoder factory with one attempt per method. interfaceType is not consulted.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IBitmapEncoder_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // Starts as null, so the guard below is always true and the helper always runs.
            IObjectRefProxy? result = null;

            // The single call's result, including null, is the method's result.
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapEncoderProxy(
                innerRef,
                pUnknown,
                proxyOptions);
            return result;
        }

        /// <summary>
        /// The wrapper path gets no inner reference or options; only the raw pointer reaches the
        /// helper.
        /// </summary>
        public sealed override unsafe IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type? interfaceType)
        {
            IObjectRef? result = null;

            // A null return here reaches the caller unchanged.
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapEncoderWrapper(
                pUnknown);
            return result;
        }
    }
}
