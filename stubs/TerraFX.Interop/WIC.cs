// Stand-in for the TerraFX.Interop.Windows package, written by hand: IWICImagingFactory2's
// CreateFormatConverter, which the generator (gen/gen.py) leaves as a bare vtable slot
// (wincodec.h: IWICImagingFactory::CreateFormatConverter, slot 10, between CreatePalette and
// CreateBitmapScaler); and the names of wincodec.h and winerror.h that the program's own shared WIC
// bitmap implements (WICBitmapLockFlags, WINCODEC_ERR_ALREADYLOCKED, E_OUTOFMEMORY), which the
// generator emits only where a file calls them.
#pragma warning disable CS1591

using System.Runtime.CompilerServices;

namespace TerraFX.Interop.Windows;

public unsafe partial struct IWICImagingFactory2
{
    [VtblIndex(10)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT CreateFormatConverter(IWICFormatConverter** ppIFormatConverter)
    {
        return (HRESULT)((delegate* unmanaged[MemberFunction]<IWICImagingFactory2*, IWICFormatConverter**, int>)(lpVtbl[10]))((IWICImagingFactory2*)Unsafe.AsPointer(ref this), ppIFormatConverter);
    }
}

/// <summary>The <c>WICBitmapLockFlags</c> enum (wincodec.h).</summary>
public enum WICBitmapLockFlags
{
    WICBitmapLockRead = 0x1,
    WICBitmapLockWrite = 0x2,
}

public static unsafe partial class Windows
{
    /// <summary>WINCODEC_ERR_ALREADYLOCKED (winerror.h): 0x88982F0D.</summary>
    public const int WINCODEC_ERR_ALREADYLOCKED = unchecked((int)0x88982F0D);
}

public static unsafe partial class E
{
    /// <summary>E_OUTOFMEMORY (winerror.h): 0x8007000E.</summary>
    public const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
}
