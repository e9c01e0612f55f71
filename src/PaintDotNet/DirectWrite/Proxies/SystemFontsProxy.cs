/*
 * Exposes an ISystemFonts reference through a proxy that forwards each font property and Refresh
 * to the inner object. A factory builds the proxy from an untyped reference. Unlike the font map
 * proxies, it derives from the plain ObjectRefProxy base and declares no events.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class SystemFontsProxyFactory
        : ComponentModel.ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ComponentModel.ObjectRefProxy CreateProxy(ComponentModel.IObjectRef objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when the reference does not implement ISystemFonts.
            return new SystemFontsProxy((ISystemFonts)objectRef, proxyOptions);
        }
    }

    internal class SystemFontsProxy : ComponentModel.ObjectRefProxy<PaintDotNet.DirectWrite.ISystemFonts>, PaintDotNet.DirectWrite.ISystemFonts
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SystemFontsProxy(PaintDotNet.DirectWrite.ISystemFonts objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Each getter reads the inner object on every access, and nothing is cached in the proxy.
        /// </summary>
        public SizedFontProperties Caption
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Caption;
        }

        public SizedFontProperties Menu
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Menu;
        }

        public SizedFontProperties Message
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Message;
        }

        public SizedFontProperties SmallCaption
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.SmallCaption;
        }

        public SizedFontProperties Status
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Status;
        }

        /// <summary>
        /// Refresh is reached through ISystemFontsInternal, so the inner object must implement that
        /// interface or the cast throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Refresh()
        {
            ((ISystemFontsInternal)InnerRef).Refresh();
        }
    }
}
