/*
 * Wraps an ID3D11Multithread reference, forwarding the protection flag and the Enter and Leave
 * calls, each after a disposal check on the proxy. Unlike the other proxies here, it names
 * IInternalImpl in its own base list.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11MultithreadProxy
        : ObjectRefProxy<ID3D11Multithread>
        , ID3D11Multithread
        , IInternalImpl
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ID3D11MultithreadProxy(ID3D11Multithread objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public bool IsMultithreadProtected
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                // Both accessors check disposal first and then read or write the flag directly on
                // the wrapped object, with nothing cached in the proxy.
                return this.InnerRef.IsMultithreadProtected;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.VerifyNotDisposed();
                this.InnerRef.IsMultithreadProtected = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Enter()
        {
            this.VerifyNotDisposed();
            // Enter and Leave pass straight to the wrapped object; following D3D11's device lock,
            // each Enter is meant to be balanced by one Leave.
            this.InnerRef.Enter();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Leave()
        {
            this.VerifyNotDisposed();
            this.InnerRef.Leave();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            this.VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }
}
