/*
 * Presents an IGdiInterop through an ObjectRefProxy, and its one method forwards to InnerRef.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    public class GdiInteropProxy 
        : ObjectRefProxy<IGdiInterop>
        , IGdiInterop
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GdiInteropProxy(IGdiInterop objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFont CreateFontFromGdiFontFaceName(string gdiFontFaceName)
        {
            // The face name goes to InnerRef exactly as given, null included, and the resulting
            // IFont is returned without a proxy.
            return InnerRef.CreateFontFromGdiFontFaceName(gdiFontFaceName);
        }
    }
}
