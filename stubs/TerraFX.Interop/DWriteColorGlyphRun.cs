// Stand-in for the TerraFX.Interop.DirectX package, written by hand: IDWriteColorGlyphRunEnumerator1's
// GetCurrentRun for the extended run, which the generator (gen/gen.py) leaves as a bare vtable slot
// (dwrite_3.h: IDWriteColorGlyphRunEnumerator1::GetCurrentRun, slot 5, after the base interface's
// GetCurrentRun), and the DWRITE_COLOR_GLYPH_RUN1 struct it returns (the fields of
// DWRITE_COLOR_GLYPH_RUN, then the glyph image format and the measuring mode; DWRITE_COLOR_F has the
// layout of DXGI_RGBA).
#pragma warning disable CS1591

using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public unsafe partial struct DWRITE_COLOR_GLYPH_RUN1
{
    public DWRITE_GLYPH_RUN glyphRun;

    public DWRITE_GLYPH_RUN_DESCRIPTION* glyphRunDescription;

    public float baselineOriginX;

    public float baselineOriginY;

    public DXGI_RGBA runColor;

    public ushort paletteIndex;

    public DWRITE_GLYPH_IMAGE_FORMATS glyphImageFormat;

    public DWRITE_MEASURING_MODE measuringMode;
}

public unsafe partial struct IDWriteColorGlyphRunEnumerator1
{
    [VtblIndex(5)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetCurrentRun(DWRITE_COLOR_GLYPH_RUN1** colorGlyphRun)
    {
        return (HRESULT)((delegate* unmanaged[MemberFunction]<IDWriteColorGlyphRunEnumerator1*, DWRITE_COLOR_GLYPH_RUN1**, int>)(lpVtbl[5]))((IDWriteColorGlyphRunEnumerator1*)Unsafe.AsPointer(ref this), colorGlyphRun);
    }
}
