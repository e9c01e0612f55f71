/*
 * Defines ResourceProxy, which wraps an IResource and forwards its Factory to InnerRef, and
 * ResourceProxyFactory, which builds that proxy from an untyped IObjectRef.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ResourceProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef is not an IResource, so only
            // resources may reach this factory.
            return new ResourceProxy((IResource)objectRef, proxyOptions);
        }
    }

    public class ResourceProxy
        : ObjectRefProxy<IResource>,
          IResource
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ResourceProxy(IResource objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
