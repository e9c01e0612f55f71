/*
 * Supplies the ObjectRefProxyFactory that turns an IObjectRef into a FormatConverterInfoProxy: it
 * casts the reference to IFormatConverterInfo and hands it, with the options, to the proxy
 * constructor, and an object of another type makes the cast throw InvalidCastException.
 */
#pragma warning disable format

#region ProxyGen-generated file, do not modify!

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class FormatConverterInfoProxyFactory
        : PaintDotNet.ComponentModel.ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override PaintDotNet.ComponentModel.ObjectRefProxy CreateProxy(PaintDotNet.ComponentModel.IObjectRef objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return new FormatConverterInfoProxy((PaintDotNet.Imaging.IFormatConverterInfo)objectRef, proxyOptions);
        }
    }
}
#endregion

#pragma warning restore format
