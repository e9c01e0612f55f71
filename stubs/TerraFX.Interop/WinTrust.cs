// Stand-in for the TerraFX.Interop.Windows package, written by hand: the Authenticode names of
// wintrust.h (WinVerifyTrust, WINTRUST_DATA, WINTRUST_FILE_INFO, the WTD_* values and the
// WINTRUST_ACTION_GENERIC_VERIFY_V2 action id), which the generator (gen/gen.py) does not emit.
// Values and layouts from the Windows SDK headers.
#pragma warning disable CS1591

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

public unsafe partial struct WINTRUST_FILE_INFO
{
    /// <summary>
    /// Unlike wintrust.h, which gives pCatalog, pBlob, pSgnr and pCert their own info struct types,
    /// this stub leaves them untyped void*. Only pFile gets a ref accessor on WINTRUST_DATA.
    /// </summary>
    public uint cbStruct;

    public char* pcwszFilePath;

    public HANDLE hFile;

    public Guid* pgKnownSubject;
}

public unsafe partial struct WINTRUST_DATA
{
    public uint cbStruct;

    public void* pPolicyCallbackData;

    public void* pSIPClientData;

    public uint dwUIChoice;

    public uint fdwRevocationChecks;

    public uint dwUnionChoice;

    public _Anonymous_e__Union Anonymous;

    public uint dwStateAction;

    public HANDLE hWVTStateData;

    public char* pwszURLReference;

    public uint dwProvFlags;

    public uint dwUIContext;

    public void* pSignatureSettings;

    [UnscopedRef]
    public ref WINTRUST_FILE_INFO* pFile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return ref Anonymous.pFile;
        }
    }

    [StructLayout(LayoutKind.Explicit)]
    public unsafe partial struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        public WINTRUST_FILE_INFO* pFile;

        [FieldOffset(0)]
        public void* pCatalog;

        [FieldOffset(0)]
        public void* pBlob;

        [FieldOffset(0)]
        public void* pSgnr;

        [FieldOffset(0)]
        public void* pCert;
    }
}

public static unsafe partial class Windows
{
    [DllImport("wintrust", ExactSpelling = true)]
    public static extern int WinVerifyTrust(HWND hwnd, Guid* pgActionID, void* pWVTData);

    public static ref readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            ReadOnlySpan<byte> data = [0x6B, 0xC5, 0xAA, 0x00, 0x44, 0xCD, 0xD0, 0x11, 0x8C, 0xC2, 0x00, 0xC0, 0x4F, 0xC2, 0x95, 0xEE];
            return ref Unsafe.As<byte, Guid>(ref MemoryMarshal.GetReference(data));
        }
    }

    public const uint WTD_UI_ALL = 1;
    public const uint WTD_UI_NONE = 2;
    public const uint WTD_UI_NOBAD = 3;
    public const uint WTD_UI_NOGOOD = 4;

    public const uint WTD_REVOKE_NONE = 0x00000000;
    public const uint WTD_REVOKE_WHOLECHAIN = 0x00000001;

    /// <summary>
    /// wintrust.h also defines catalog, blob, signer and cert choices. Only the file choice is
    /// declared here.
    /// </summary>
    public const uint WTD_CHOICE_FILE = 1;

    public const uint WTD_STATEACTION_IGNORE = 0x00000000;
    public const uint WTD_STATEACTION_VERIFY = 0x00000001;
    public const uint WTD_STATEACTION_CLOSE = 0x00000002;

    public const uint WTD_REVOCATION_CHECK_CHAIN_EXCLUDE_ROOT = 0x00000080;
    public const uint WTD_UICONTEXT_EXECUTE = 0;
}
