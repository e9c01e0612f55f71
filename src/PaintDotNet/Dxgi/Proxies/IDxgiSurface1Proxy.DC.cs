/*
 * Gives the two surface proxies GetDC and ReleaseDC; each one checks that the proxy is not
 * disposed, then passes the call and its arguments unchanged to InnerRef.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed partial class IDxgiSurface1Proxy
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public nint GetDC(bool discard)
    {
        VerifyNotDisposed();
        return InnerRef.GetDC(discard);
    }

    /// <summary>
    /// dirtyRect defaults to null and reaches InnerRef as null; what null means is left to the
    /// inner object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReleaseDC(RectInt32? dirtyRect = null)
    {
        VerifyNotDisposed();
        InnerRef.ReleaseDC(dirtyRect);
    }
}

internal sealed partial class IDxgiSurface2Proxy
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public nint GetDC(bool discard)
    {
        VerifyNotDisposed();
        return InnerRef.GetDC(discard);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReleaseDC(RectInt32? dirtyRect = null)
    {
        VerifyNotDisposed();
        InnerRef.ReleaseDC(dirtyRect);
    }
}
