/*
 * Exposes an IInlineObject through an ObjectRefProxy with four read-only properties. Each property
 * reads the break conditions or metrics from InnerRef on every access.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    public class InlineObjectProxy 
        : ObjectRefProxy<IInlineObject>
        , IInlineObject
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InlineObjectProxy(IInlineObject objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public BreakCondition BreakConditionAfter
        {
            // Nothing is cached here, so each get reads InnerRef again and sees its current value.
            // The same holds for the other three properties.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.BreakConditionAfter;
        }

        public BreakCondition BreakConditionBefore
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.BreakConditionBefore;
        }

        public InlineObjectMetrics Metrics
        {
            // Metrics and OverhangMetrics are returned exactly as InnerRef yields them, with no
            // conversion or check by the proxy.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Metrics;
        }

        public OverhangMetrics OverhangMetrics
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.OverhangMetrics;
        }
    }
}
