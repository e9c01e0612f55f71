/*
 * Builds the proxy for file-type composite bitmaps by casting the object reference to
 * IFileTypeCompositeBitmap and passing it, with the proxy options, to the proxy constructor.
 */
using PaintDotNet.ApplicationModel;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.ComponentModel.Extensions;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Buffers;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeCompositeBitmapProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // A non-null objectRef that is not an IFileTypeCompositeBitmap makes this cast throw
            // InvalidCastException.
            return new IFileTypeCompositeBitmapProxy(
                (IFileTypeCompositeBitmap)objectRef,
                proxyOptions);
        }
    }
}
