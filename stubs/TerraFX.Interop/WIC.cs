// Stand-in for the TerraFX.Interop.Windows package, written by hand: IWICImagingFactory2's
// CreateFormatConverter, which the generator (gen/gen.py) leaves as a bare vtable slot
// (wincodec.h: IWICImagingFactory::CreateFormatConverter, slot 10, between CreatePalette and
// CreateBitmapScaler).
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
