/*
 * Builds an IFontCollectionProxy from an IObjectRef by first casting it to IFontCollection, so an
 * object that does not implement that interface fails with InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontCollectionProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new IFontCollectionProxy((IFontCollection)objectRef, proxyOptions);
    }
}
