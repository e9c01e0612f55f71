/*
 * Wraps an IFontList in an ObjectRefProxy. Each member forwards to InnerRef from the base class
 * and returns its result unchanged, with no state of its own.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    public class FontListProxy 
        : ObjectRefProxy<IFontList>
        , IFontList
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontListProxy(IFontList objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public IFontCollection FontCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FontCollection;
        }

        public int FontCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FontCount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFont GetFont(int index)
        {
            // The index is passed on unchecked, so any range rule belongs to InnerRef. The IFont
            // comes back as InnerRef gives it, without being wrapped in a proxy.
            return InnerRef.GetFont(index);
        }
    }
}
