/*
 * Pairs a factory that turns an untyped IObjectRef into a BorderTransformProxy with the proxy it
 * builds. The proxy forwards the horizontal and vertical extend modes, the caching flag, the
 * output-buffer settings and the input count to the wrapped IBorderTransform. It keeps no state of
 * its own, so every value it reports comes from the inner transform at the moment of the call.
 */
using PaintDotNet.ComponentModel;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// The cast to IBorderTransform throws InvalidCastException for any object that does not
    /// implement it, while null passes through to the constructor.
    /// </summary>
    internal sealed class BorderTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new BorderTransformProxy((IBorderTransform)objectRef, proxyOptions);
        }
    }

    public class BorderTransformProxy 
        : ObjectRefProxy<IBorderTransform>,
        IBorderTransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BorderTransformProxy(
            IBorderTransform objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// ExtendModeX and ExtendModeY are separate properties, each forwarded on its own, so
        /// setting one never touches the other on the proxy's side.
        /// </summary>
        public ExtendMode ExtendModeX
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.ExtendModeX;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.ExtendModeX = value;
            }
        }

        public ExtendMode ExtendModeY
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.ExtendModeY;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.ExtendModeY = value;
            }
        }

        /// <summary>
        /// Forwards only the flag. The proxy keeps no record of it, so nothing here can report
        /// whether caching is on.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetCached(bool isCached)
        {
            this.InnerRef.SetCached(isCached);
        }

        /// <summary>
        /// Both buffer settings travel in one call and are not validated here.
        /// </summary>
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
