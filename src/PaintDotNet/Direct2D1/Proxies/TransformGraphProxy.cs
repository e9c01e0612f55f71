/*
 * Wraps a transform graph so that every member call goes unchanged to the wrapped instance, and
 * supplies a factory that builds such a wrapper from a generic object reference. The graph's nodes
 * and connections live only in the inner object; the members here add no checks or state of their
 * own.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// CreateProxy casts the reference to ITransformGraph, so an object that does not implement
    /// that interface causes an InvalidCastException.
    /// </summary>
    internal sealed class TransformGraphProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => 
            new TransformGraphProxy((ITransformGraph)objectRef, proxyOptions);
    }

    public class TransformGraphProxy 
        : ObjectRefProxy<ITransformGraph>,
          ITransformGraph
    {
        /// <summary>
        /// The reference and options go straight to the base class, which exposes the wrapped
        /// object as InnerRef for the forwarding members below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TransformGraphProxy(ITransformGraph objectRef, ObjectRefProxyOptions proxyOptions) 
            : base(objectRef, proxyOptions)
        {
        }

        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.InnerRef.InputCount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddNode(ITransformNode node) =>
            this.InnerRef.AddNode(node);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear() =>
            this.InnerRef.Clear();

        /// <summary>
        /// Arguments pass through in the same order: the source node, the target node, and the
        /// index of the target input that the source node feeds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ConnectNode(ITransformNode fromNode, ITransformNode toNode, int toNodeInputIndex) =>
            this.InnerRef.ConnectNode(fromNode, toNode, toNodeInputIndex);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ConnectToEffectInput(int toEffectInputIndex, ITransformNode node, int toNodeInputIndex) =>
            this.InnerRef.ConnectToEffectInput(toEffectInputIndex, node, toNodeInputIndex);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveNode(ITransformNode node) =>
            this.InnerRef.RemoveNode(node);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOutputNode(ITransformNode node) =>
            this.InnerRef.SetOutputNode(node);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPassthroughGraph(int effectInputIndex) =>
            this.InnerRef.SetPassthroughGraph(effectInputIndex);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetSingleTransformNode(ITransformNode node) =>
            this.InnerRef.SetSingleTransformNode(node);
    }
}
