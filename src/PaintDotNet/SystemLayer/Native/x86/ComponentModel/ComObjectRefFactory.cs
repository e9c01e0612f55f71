/*
 * Abstract base for factories that turn a raw IUnknown pointer, together with a requested
 * interface type, into an IObjectRef wrapper or proxy.
 */
using PaintDotNet.ComponentModel;
using System;

using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.DirectWrite;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public unsafe abstract class ComObjectRefFactory
    {
        /// <summary>
        /// Unlike TryCreateWrapper, this returns a non-nullable result and also receives an
        /// existing inner IObjectRef and proxy options.
        /// </summary>
        public abstract IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions);
        public abstract IObjectRef? TryCreateWrapper(IUnknown* pUnknown, Type interfaceType);

        public ComObjectRefFactory()
        {
        }
    }
}
