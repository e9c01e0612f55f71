/*
 * Wraps an IPluginInfo behind the object-reference proxy so that every member first checks that
 * the proxy is still live and then forwards to the wrapped object. The constructor also refuses an
 * already disposed target, so a proxy never starts out around a dead reference. Instances come
 * from IPluginInfoProxyFactory.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.AppModel.Proxies
{
    internal sealed class IPluginInfoProxy
        : ObjectRefProxy<IPluginInfo>, IPluginInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPluginInfoProxy(IPluginInfo objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object itself, while the later members check the proxy instead.
            objectRef.VerifyNotDisposed();
        }


        public string AssemblyLocation
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Each property follows this pattern: fail if the proxy is disposed, otherwise
                // return the inner value unchanged.
                this.VerifyNotDisposed();
                return this.InnerRef.AssemblyLocation;
            }
        }

        public bool IsBuiltIn
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.IsBuiltIn;
            }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.Name;
            }
        }

        public PluginType PluginType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.PluginType;
            }
        }

        public IPluginSupportInfo SupportInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.SupportInfo;
            }
        }

        public Type Type
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.Type;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(IPluginInfo other)
        {
            this.VerifyNotDisposed();
            // Equality is the inner object's, so passing this proxy as other compares the inner
            // object against its own proxy.
            return InnerRef.Equals(other);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // Checked and forwarded like the other members.
            this.VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }
}
