/*
 * Presents an ILocalizedStrings through an ObjectRefProxy. Callers read Count, fetch a locale and
 * a string by the same index, or look up an index from a CultureInfo. Every call forwards to
 * InnerRef.
 */
using PaintDotNet.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    public class LocalizedStringsProxy 
        : ObjectRefProxy<ILocalizedStrings>
        , ILocalizedStrings
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public LocalizedStringsProxy(ILocalizedStrings objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Count;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CultureInfo GetLocale(int index)
        {
            // The index is not bounds-checked here, so handling of an index outside the list is
            // left to InnerRef. GetString below behaves the same way.
            return InnerRef.GetLocale(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string GetString(int index)
        {
            return InnerRef.GetString(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int IndexOfLocale(CultureInfo locale)
        {
            // When the locale is missing or null, whatever InnerRef returns is passed back
            // unchanged.
            return InnerRef.IndexOfLocale(locale);
        }
    }
}
