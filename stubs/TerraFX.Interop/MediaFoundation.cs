// Stand-in for the TerraFX.Interop.Windows package, written by hand: the Media Foundation names that
// the generator (gen/gen.py) does not emit, since it does not read mfapi.h, mfobjects.h and
// mftransform.h: MFTEnumEx (mfplat.dll) with its MFT_REGISTER_TYPE_INFO and flags, the video
// encoder/decoder categories, the video major type and the HEVC subtype, and IMFActivate with only
// its IUnknown slots (the activation objects MFTEnumEx hands out are only released here).
#pragma warning disable CS1591

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

/// <summary>The <c>MFT_REGISTER_TYPE_INFO</c> struct (mfobjects.h).</summary>
public partial struct MFT_REGISTER_TYPE_INFO
{
    public Guid guidMajorType;

    public Guid guidSubtype;
}

/// <summary>The <c>_MFT_ENUM_FLAG</c> enum (mfapi.h).</summary>
[Flags]
public enum _MFT_ENUM_FLAG
{
    MFT_ENUM_FLAG_SYNCMFT = 0x00000001,
    MFT_ENUM_FLAG_ASYNCMFT = 0x00000002,
    MFT_ENUM_FLAG_HARDWARE = 0x00000004,
    MFT_ENUM_FLAG_LOCALMFT = 0x00000010,
    MFT_ENUM_FLAG_SORTANDFILTER = 0x00000040,
}

/// <summary>The <c>IMFActivate</c> COM interface (mfobjects.h), with only its IUnknown slots.</summary>
[Guid("7FEE9E9A-4A89-47a6-899C-B6A53A70FB67")]
public unsafe partial struct IMFActivate
{
    public void** lpVtbl;

    [VtblIndex(2)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        return ((delegate* unmanaged[MemberFunction]<IMFActivate*, uint>)(lpVtbl[2]))((IMFActivate*)Unsafe.AsPointer(ref this));
    }
}

public static unsafe partial class Windows
{
    /// <summary>MFTEnumEx, from mfplat (mfapi.h).</summary>
    [DllImport("mfplat", ExactSpelling = true)]
    public static extern HRESULT MFTEnumEx(Guid guidCategory, uint Flags, MFT_REGISTER_TYPE_INFO* pInputType, MFT_REGISTER_TYPE_INFO* pOutputType, IMFActivate*** pppMFTActivate, uint* pnumMFTActivate);

    /// <summary>MFT_CATEGORY_VIDEO_DECODER (mfapi.h).</summary>
    public static readonly Guid MFT_CATEGORY_VIDEO_DECODER = new Guid(0xd6c02d4b, 0x6833, 0x45b4, 0x97, 0x1a, 0x05, 0xa4, 0xb0, 0x4b, 0xab, 0x91);

    /// <summary>MFT_CATEGORY_VIDEO_ENCODER (mfapi.h).</summary>
    public static readonly Guid MFT_CATEGORY_VIDEO_ENCODER = new Guid(0xf79eac7d, 0xe545, 0x4387, 0xbd, 0xee, 0xd6, 0x47, 0xd7, 0xbd, 0xe4, 0x2a);

    /// <summary>MFMediaType_Video (mfapi.h): FCC('vids') on the media type base GUID.</summary>
    public static readonly Guid MFMediaType_Video = new Guid(0x73646976, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71);

    /// <summary>MFVideoFormat_HEVC (mfapi.h): FCC('HEVC') on the media type base GUID.</summary>
    public static readonly Guid MFVideoFormat_HEVC = new Guid(0x43564548, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71);
}
