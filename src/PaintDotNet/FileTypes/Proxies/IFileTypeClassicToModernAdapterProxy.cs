/*
 * Wraps an IFileTypeClassicToModernAdapter in a proxy whose only member, FileTypeClassic, checks
 * that the proxy is not disposed and then returns the wrapped object's classic
 * PaintDotNet.FileType. The factory casts the incoming reference to that interface, which throws
 * InvalidCastException if it does not implement it.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeClassicToModernAdapterProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IFileTypeClassicToModernAdapterProxy((IFileTypeClassicToModernAdapter)objectRef, proxyOptions);
    }
}

internal sealed class IFileTypeClassicToModernAdapterProxy
    : ObjectRefProxy<IFileTypeClassicToModernAdapter>,
      IFileTypeClassicToModernAdapter
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeClassicToModernAdapterProxy(IFileTypeClassicToModernAdapter objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped adapter itself, after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }

    public PaintDotNet.FileType FileTypeClassic
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.FileTypeClassic;
        }
    }
}
