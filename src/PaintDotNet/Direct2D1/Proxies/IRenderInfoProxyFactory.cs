/*
 * Builds and defines the proxy for IRenderInfo. The factory's CreateProxy casts a general
 * IObjectRef to IRenderInfo and wraps it with the given options. Each setter on the proxy calls
 * VerifyNotDisposed and then forwards to the wrapped object, so the proxy adds only the check and
 * the forward.
 */
namespace PaintDotNet.Direct2D1.Proxies
{
    using System.Runtime.CompilerServices;
    using ComponentModel;

    internal sealed class IRenderInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // For a non-null reference of another type, the cast throws InvalidCastException, so
            // this factory must only be given IRenderInfo objects.
            return new IRenderInfoProxy((IRenderInfo)objectRef, proxyOptions);
        }
    }
}
namespace PaintDotNet.Direct2D1.Proxies
{
    using System;
    using System.Runtime.CompilerServices;
    using ComponentModel;

    internal sealed class IRenderInfoProxy
        : ObjectRefProxy<IRenderInfo>,
          IRenderInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRenderInfoProxy(
            IRenderInfo objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs after the base constructor, so the wrapped object is checked when the proxy is
            // created.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetCached(bool isCached)
        {
            VerifyNotDisposed();
            InnerRef.SetCached(isCached);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInputDescription(int inputIndex, InputDescription description)
        {
            // inputIndex is not range-checked here; any bounds rule belongs to the wrapped object.
            VerifyNotDisposed();
            InnerRef.SetInputDescription(inputIndex, description);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInstructionCountHint(int instructionCount)
        {
            VerifyNotDisposed();
            InnerRef.SetInstructionCountHint(instructionCount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOutputBuffer(BufferPrecision bufferPrecision, ChannelDepth channelDepth)
        {
            // The precision and depth pair is forwarded together in one call, so the proxy never
            // splits the two settings.
            VerifyNotDisposed();
            InnerRef.SetOutputBuffer(bufferPrecision, channelDepth);
        }

        /// <summary>
        /// Obsolete as an error, so source calls fail to compile; it forwards through a cast
        /// because the inner member is explicit.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
