/*
 * Creates an IFastMetadataEncoderProxy for an IObjectRef; the direct cast throws
 * InvalidCastException for any non-null object that does not implement IFastMetadataEncoder.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IFastMetadataEncoderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFastMetadataEncoderProxy((IFastMetadataEncoder)objectRef, proxyOptions);
        }
    }
}
