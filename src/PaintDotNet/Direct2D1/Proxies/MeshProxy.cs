/*
 * Wraps an IMesh for proxy use. MeshProxyFactory casts a general object reference to IMesh and
 * builds the proxy, whose Open and Factory members forward directly to InnerRef.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class MeshProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException if objectRef is not an IMesh.
            return new MeshProxy((IMesh)objectRef, proxyOptions);
        }
    }

    public class MeshProxy
        : ObjectRefProxy<IMesh>, IMesh
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public MeshProxy(IMesh objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITessellationSink Open()
        {
            // Returns the inner mesh's tessellation sink as is; the proxy keeps no reference to
            // it.
            return InnerRef.Open();
        }

        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// The cast to IFactoryProperty selects that interface's IDirect2DFactory-typed member
        /// instead of the IDirect2DFactory1 one.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
