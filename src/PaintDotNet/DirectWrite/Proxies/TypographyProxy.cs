/*
 * Implements ITypography by forwarding the feature count and feature add and get calls to the
 * wrapped reference in InnerRef. The proxy keeps no copy of the features, so the count reflects
 * what has been added through any path to the inner object.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    public class TypographyProxy
        : ObjectRefProxy<ITypography>,
        ITypography
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TypographyProxy(
            ITypography objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(
                objectRef,
                proxyOptions)
        {
        }

        public int FontFeatureCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.FontFeatureCount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddFontFeature(FontFeature fontFeature)
        {
            // The feature goes straight to the inner object, so a later FontFeatureCount read
            // through this proxy or through the inner reference includes it.
            InnerRef.AddFontFeature(fontFeature);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontFeature GetFontFeature(int fontFeatureIndex)
        {
            // The index is not checked here. Range rules and failures for bad indices come from
            // the inner object.
            return InnerRef.GetFontFeature(fontFeatureIndex);
        }
    }
}
