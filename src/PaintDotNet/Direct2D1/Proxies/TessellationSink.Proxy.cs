/*
 * Wraps an ITessellationSink so triangles and the final Close call are forwarded unchanged to the
 * wrapped sink through InnerRef. The internal factory casts an untyped reference and builds the
 * proxy.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class TessellationSinkProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new TessellationSinkProxy((ITessellationSink)objectRef, proxyOptions);
        }
    }

    public class TessellationSinkProxy
        : ObjectRefProxy<ITessellationSink>,
          ITessellationSink
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TessellationSinkProxy(ITessellationSink objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The list, start index and length are not validated here; range checks, if any, are left
        /// to the wrapped sink.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddTriangles(IReadOnlyList<TriangleFloat> triangles, int startIndex, int length)
        {
            InnerRef.AddTriangles(triangles, startIndex, length);
        }

        /// <summary>
        /// Forwarded directly, so the proxy keeps no record of whether the sink is closed and later
        /// AddTriangles calls still reach the wrapped sink.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Close()
        {
            InnerRef.Close();
        }
    }
}
