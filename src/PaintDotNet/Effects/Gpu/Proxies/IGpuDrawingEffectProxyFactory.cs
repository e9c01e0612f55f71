/*
 * Builds an IGpuDrawingEffectProxy around a reference. The cast throws InvalidCastException for a
 * reference that is not an IGpuDrawingEffect, and the constructor then checks the reference is not
 * disposed.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Effects.Gpu.Proxies
{
    internal sealed class IGpuDrawingEffectProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions
        )
        {
            return new IGpuDrawingEffectProxy((IGpuDrawingEffect)objectRef, proxyOptions);
        }
    }
}
