/*
 * Wraps an IUserFilesServiceInternal so that each call and property first checks that the proxy is
 * not disposed. It then forwards to the wrapped service, passing arguments and results through as
 * they are. Construction also rejects a disposed target.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.AppModel.Proxies
{
    internal sealed class IUserFilesServiceInternalProxy
        : ObjectRefProxy<IUserFilesServiceInternal>, IUserFilesServiceInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IUserFilesServiceInternalProxy(IUserFilesServiceInternal objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Fails fast on a disposed service rather than at its first use.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string GetLocalizedDirectoryPath(string subDirResName)
        {
            this.VerifyNotDisposed();
            // The resource name is passed through untouched, and no validation happens in the
            // proxy.
            return this.InnerRef.GetLocalizedDirectoryPath(subDirResName);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RegisterLocalizedDirectory(string subDirResName)
        {
            this.VerifyNotDisposed();
            this.InnerRef.RegisterLocalizedDirectory(subDirResName);
        }

        public string UserFilesPath
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return InnerRef.UserFilesPath;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string TryGetUserFilesPath()
        {
            this.VerifyNotDisposed();
            // Forwarded like UserFilesPath, with the proxy adding only the disposal check.
            return InnerRef.TryGetUserFilesPath();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // Same check-then-forward pattern as the public members.
            this.VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }
}
