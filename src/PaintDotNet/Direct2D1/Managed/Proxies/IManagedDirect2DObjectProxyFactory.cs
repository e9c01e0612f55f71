// This file was automatically generated. Do not modify directly.
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Managed.Proxies
{
    /// <summary>
    /// Produces IManagedDirect2DObjectProxy instances for the ObjectRefProxyFactory mechanism.
    /// </summary>
    internal sealed class IManagedDirect2DObjectProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast throws InvalidCastException if the reference does not implement
        /// IManagedDirect2DObject; the options are passed through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(PaintDotNet.ComponentModel.IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IManagedDirect2DObjectProxy((global::PaintDotNet.Direct2D1.Managed.IManagedDirect2DObject)objectRef, proxyOptions);
    }
}
