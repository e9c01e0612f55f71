/*
 * Forwards each ITransformGraph member declared here to the wrapped graph held as InnerRef,
 * running the proxy's VerifyNotDisposed check before each call. Arguments, including
 * ITransformNode values, pass through unchanged, so the inner graph receives exactly what the
 * caller gave. The proxy itself keeps no graph state of its own.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using PaintDotNet.Interop;
using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ITransformGraphProxy
        : ObjectRefProxy<ITransformGraph>,
          ITransformGraph
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITransformGraphProxy(ITransformGraph objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped graph itself when the proxy is built. This is separate from the
            // per-call checks, which test the proxy.
            objectRef.VerifyNotDisposed();
        }

        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The count is read from the inner graph on every access rather than cached, so it
                // reflects whatever the inner graph reports at that moment.
                VerifyNotDisposed();
                return InnerRef.InputCount;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddNode(
            ITransformNode node)
        {
            VerifyNotDisposed();
            InnerRef.AddNode(node);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            VerifyNotDisposed();
            InnerRef.Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ConnectNode(
            ITransformNode fromNode,
            ITransformNode toNode,
            int toNodeInputIndex)
        {
            VerifyNotDisposed();
            // No range checks on toNodeInputIndex are made here. Whatever happens for an
            // out-of-range index is left to the inner graph.
            InnerRef.ConnectNode(fromNode, toNode, toNodeInputIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ConnectToEffectInput(
            int toEffectInputIndex,
            ITransformNode node,
            int toNodeInputIndex)
        {
            VerifyNotDisposed();
            InnerRef.ConnectToEffectInput(toEffectInputIndex, node, toNodeInputIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveNode(
            ITransformNode node)
        {
            VerifyNotDisposed();
            InnerRef.RemoveNode(node);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOutputNode(
            ITransformNode node)
        {
            VerifyNotDisposed();
            InnerRef.SetOutputNode(node);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPassthroughGraph(
            int effectInputIndex)
        {
            VerifyNotDisposed();
            InnerRef.SetPassthroughGraph(effectInputIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetSingleTransformNode(
            ITransformNode node)
        {
            VerifyNotDisposed();
            InnerRef.SetSingleTransformNode(node);
        }

        /// <summary>
        /// With error set to true, Obsolete makes any code that references this member fail to
        /// compile. As an explicit interface implementation, it is reachable only through an
        /// IInternalImpl reference, and it still forwards after the disposal check.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
