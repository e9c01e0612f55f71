/*
 * Pairs a factory that builds a BlendTransformProxy from an untyped IObjectRef with the proxy
 * itself. The proxy forwards the blend description, the caching flag, the output-buffer settings
 * and the input count to the wrapped IBlendTransform. It stores nothing, so each read returns the
 * inner transform's current value.
 */
using PaintDotNet.ComponentModel;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// CreateProxy casts objectRef to IBlendTransform. An object that does not implement it makes
    /// the cast throw InvalidCastException, while a null objectRef passes the cast and reaches the
    /// proxy constructor as null.
    /// </summary>
    internal sealed class BlendTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new BlendTransformProxy((IBlendTransform)objectRef, proxyOptions);
        }
    }

    public class BlendTransformProxy 
        : ObjectRefProxy<IBlendTransform>,
        IBlendTransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BlendTransformProxy(
            IBlendTransform objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Read and written on the inner transform on every access; the BlendDescription is not
        /// validated here.
        /// </summary>
        public BlendDescription Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Description;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.Description = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetCached(bool isCached)
        {
            this.InnerRef.SetCached(isCached);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOutputBuffer(
            BufferPrecision bufferPrecision,
            ChannelDepth channelDepth)
        {
            this.InnerRef.SetOutputBuffer(bufferPrecision, channelDepth);
        }

        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.InputCount;
            }
        }
    }
}
