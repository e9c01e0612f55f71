/*
 * Lets an IFastMetadataEncoder object reference be used through the ObjectRefProxy machinery. The
 * internal factory casts a generic IObjectRef to the encoder interface and builds the proxy. The
 * proxy then forwards its Metadata getter and Commit to InnerRef from the base class, keeping no
 * state of its own, so any rule on call order belongs to the inner encoder.
 */
#pragma warning disable format

#region ProxyGen-generated file, do not modify!

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class FastMetadataEncoderProxyFactory
        : PaintDotNet.ComponentModel.ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override PaintDotNet.ComponentModel.ObjectRefProxy CreateProxy(PaintDotNet.ComponentModel.IObjectRef objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException when objectRef does not implement
            // IFastMetadataEncoder; a null objectRef passes the cast and goes on to the base
            // constructor.
            return new FastMetadataEncoderProxy((PaintDotNet.Imaging.IFastMetadataEncoder)objectRef, proxyOptions);
        }
    }
}

namespace PaintDotNet.Imaging.Proxies
{
    public class FastMetadataEncoderProxy
        : PaintDotNet.ComponentModel.ObjectRefProxy<PaintDotNet.Imaging.IFastMetadataEncoder>, PaintDotNet.Imaging.IFastMetadataEncoder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public FastMetadataEncoderProxy(PaintDotNet.Imaging.IFastMetadataEncoder objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public PaintDotNet.Imaging.IMetadataQueryWriter Metadata
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Metadata;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Commit() => InnerRef.Commit();
    }
}
#endregion

#pragma warning restore format
