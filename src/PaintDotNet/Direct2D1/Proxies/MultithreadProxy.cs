/*
 * Wraps an IMultithread. The factory casts the incoming reference and constructs the proxy, which
 * forwards the protection flag and the Enter and Leave calls to InnerRef.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class MultithreadProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when objectRef does not implement IMultithread.
            return new MultithreadProxy((IMultithread)objectRef, proxyOptions);
        }
    }

    public class MultithreadProxy
        : ObjectRefProxy<IMultithread>, IMultithread
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public MultithreadProxy(IMultithread objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public bool IsMultithreadProtected
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.IsMultithreadProtected;
        }

        /// <summary>
        /// Enter and Leave forward one to one, and the proxy keeps no count. Matching each Enter
        /// with a Leave is left to the caller and the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Enter()
        {
            InnerRef.Enter();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Leave()
        {
            InnerRef.Leave();
        }
    }
}
