/*
 * Moves values between PROPVARIANT and managed objects. FromNative reads vt and copies the payload
 * into a new managed value: numbers are boxed, strings and vectors go into fresh arrays, and COM
 * pointers are wrapped in IObjectRef. ToNative switches on the value's runtime type and allocates
 * any payload with CoTaskMem. It sets vt only after the payload is in place, so a failure partway
 * through returns with vt still VT_EMPTY. The VT_ constants follow the Windows VARENUM values.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

// The PROPVARIANT conversions the VARIANT overloads forward to. The managed types follow the
// metadata conventions (see ExifConverter): a scalar is its plain numeric type, several elements
// are an array of it (VT_VECTOR), string is VT_LPWSTR, char[] is an ANSI string (VT_LPSTR), Guid
// is VT_CLSID, VariantBlob is VT_BLOB and a COM object is an IObjectRef (VT_UNKNOWN).
internal static partial class VariantConverter
{
    private const ushort VT_EMPTY = 0;
    private const ushort VT_NULL = 1;
    private const ushort VT_I2 = 2;
    private const ushort VT_I4 = 3;
    private const ushort VT_R4 = 4;
    private const ushort VT_R8 = 5;
    private const ushort VT_CY = 6;
    private const ushort VT_DATE = 7;
    private const ushort VT_BSTR = 8;
    private const ushort VT_ERROR = 10;
    private const ushort VT_BOOL = 11;
    private const ushort VT_UNKNOWN = 13;
    private const ushort VT_I1 = 16;
    private const ushort VT_UI1 = 17;
    private const ushort VT_UI2 = 18;
    private const ushort VT_UI4 = 19;
    private const ushort VT_I8 = 20;
    private const ushort VT_UI8 = 21;
    private const ushort VT_INT = 22;
    private const ushort VT_UINT = 23;
    private const ushort VT_LPSTR = 30;
    private const ushort VT_LPWSTR = 31;
    private const ushort VT_FILETIME = 64;
    private const ushort VT_BLOB = 65;
    private const ushort VT_STREAM = 66;
    private const ushort VT_CLSID = 72;
    /// <summary>
    /// A flag rather than a type: VT_VECTOR | VT_I4 is 0x1003, a counted array of 32-bit integers.
    /// </summary>
    private const ushort VT_VECTOR = 0x1000;

    /// <summary>
    /// unchecked is needed because the HRESULT's high bit makes it negative as an int.
    /// </summary>
    private const int DISP_E_TYPEMISMATCH = unchecked((int)0x80020005);

    /// <summary>
    /// Copies the value out; the PROPVARIANT keeps its own memory (the caller clears it). A COM
    /// object comes back as a new reference the caller owns.
    /// </summary>
    public static unsafe object? FromNative(PROPVARIANT* pPropVariant)
    {
        if (pPropVariant == null)
        {
            throw new ArgumentNullException(nameof(pPropVariant));
        }

        PROPVARIANT* pv = pPropVariant;
        switch (pv->vt)
        {
            // Empty and null both come back as null, so a round trip turns VT_NULL into VT_EMPTY.
            case VT_EMPTY:
            case VT_NULL:
                return null;
            case VT_I1:
                return pv->cVal;
            case VT_UI1:
                return pv->bVal;
            case VT_I2:
                return pv->iVal;
            case VT_UI2:
                return pv->uiVal;
            case VT_I4:
            // These three share the 32-bit slot, so each comes back as int and an error code can't
            // be told apart from a number.
            case VT_INT:
            case VT_ERROR:
                return pv->lVal;
            case VT_UI4:
            // Both come back as uint, so ToNative sends a VT_UINT value back as VT_UI4.
            case VT_UINT:
                return pv->ulVal;
            case VT_I8:
                return pv->hVal.QuadPart;
            case VT_UI8:
                return pv->uhVal.QuadPart;
            case VT_R4:
                return pv->fltVal;
            case VT_R8:
                return pv->dblVal;
            case VT_BOOL:
                return ConvertVARIANT_BOOLToBoolean(pv->boolVal);
            case VT_CY:
                return ConvertOACurrencyToDecimal(pv->cyVal);
            case VT_DATE:
                // FromOADate gives a DateTime of kind Unspecified.
                return DateTime.FromOADate(pv->date);
            case VT_FILETIME:
                // The low half is unsigned, so it widens without sign extension and the OR can't
                // disturb the high half. For example, high 0x01D00000 and low 0x00000010 give
                // 0x01D0000000000010, read as UTC 100-nanosecond ticks.
                return DateTime.FromFileTimeUtc(((long)pv->filetime.dwHighDateTime << 32) | pv->filetime.dwLowDateTime);
            case VT_BSTR:
                return Marshal.PtrToStringBSTR((nint)pv->bstrVal);
            case VT_LPWSTR:
                return Marshal.PtrToStringUni((nint)pv->pwszVal);
            case VT_LPSTR:
                // LPSTR comes back as char[] rather than string, which keeps it apart from LPWSTR;
                // ToNative sends char[] back as LPSTR.
                return PtrToCharArrayAnsi(pv->pszVal);
            case VT_CLSID:
                // The GUID is copied out of the PROPVARIANT's memory.
                return *pv->puuid;
            case VT_BLOB:
                {
                    // data is a fresh copy, so the blob shares no memory with the PROPVARIANT.
                    byte[] data = CopyVector(pv->blob.cbSize, pv->blob.pBlobData);
                    return VariantBlob.CreateWithoutCopy(ref data);
                }
            case VT_UNKNOWN:
                return ComObjectRef.TryCreateRef(pv->punkVal, typeof(IObjectRef));
            case VT_STREAM:
                // A stream is wrapped as a plain IObjectRef too, so on the way back it goes out as
                // VT_UNKNOWN, not VT_STREAM.
                return ComObjectRef.TryCreateRef(pv->pStream, typeof(IObjectRef));
            case VT_VECTOR | VT_I1:
                return CopyVector(pv->cac.cElems, pv->cac.pElems);
            case VT_VECTOR | VT_UI1:
                return CopyVector(pv->caub.cElems, pv->caub.pElems);
            case VT_VECTOR | VT_I2:
                return CopyVector(pv->cai.cElems, pv->cai.pElems);
            case VT_VECTOR | VT_UI2:
                return CopyVector(pv->caui.cElems, pv->caui.pElems);
            case VT_VECTOR | VT_I4:
                return CopyVector(pv->cal.cElems, pv->cal.pElems);
            case VT_VECTOR | VT_UI4:
                return CopyVector(pv->caul.cElems, pv->caul.pElems);
            case VT_VECTOR | VT_I8:
                // LARGE_INTEGER elements are read as long; both are 8 bytes.
                return CopyVector(pv->cah.cElems, (long*)pv->cah.pElems);
            case VT_VECTOR | VT_UI8:
                return CopyVector(pv->cauh.cElems, (ulong*)pv->cauh.pElems);
            case VT_VECTOR | VT_R4:
                return CopyVector(pv->caflt.cElems, pv->caflt.pElems);
            case VT_VECTOR | VT_R8:
                return CopyVector(pv->cadbl.cElems, pv->cadbl.pElems);
            case VT_VECTOR | VT_CLSID:
                return CopyVector(pv->cauuid.cElems, pv->cauuid.pElems);
            // VARIANT_BOOL elements are 16-bit values, so they are converted one by one instead of
            // being copied as a block.
            case VT_VECTOR | VT_BOOL:
                {
                    bool[] result = new bool[pv->cabool.cElems];
                    for (int i = 0; i < result.Length; ++i)
                    {
                        result[i] = ConvertVARIANT_BOOLToBoolean(pv->cabool.pElems[i]);
                    }

                    return result;
                }
            case VT_VECTOR | VT_LPWSTR:
                {
                    string[] result = new string[pv->calpwstr.cElems];
                    for (int i = 0; i < result.Length; ++i)
                    {
                        // A null element pointer becomes an empty string, so the array never holds
                        // null.
                        result[i] = Marshal.PtrToStringUni((nint)pv->calpwstr.pElems[i]) ?? string.Empty;
                    }

                    return result;
                }
            case VT_VECTOR | VT_LPSTR:
                {
                    char[][] result = new char[pv->calpstr.cElems][];
                    for (int i = 0; i < result.Length; ++i)
                    {
                        // Each element becomes its own char[], matching the scalar LPSTR case.
                        result[i] = PtrToCharArrayAnsi(pv->calpstr.pElems[i]);
                    }

                    return result;
                }
            default:
                // Any other tag, such as VT_VECTOR | VT_BSTR (0x1008), throws.
                throw new NotSupportedException($"PROPVARIANT type 0x{pv->vt:X4} is not supported");
        }
    }

    /// <summary>
    /// Fills a cleared PROPVARIANT; its memory is CoTaskMem (the caller frees it with
    /// PropVariantClear). A type with no mapping gives DISP_E_TYPEMISMATCH and leaves it empty.
    /// </summary>
    public static unsafe HRESULT ToNative(object? value, PROPVARIANT* pPropVariant)
    {
        if (pPropVariant == null)
        {
            return E.E_POINTER;
        }

        PROPVARIANT* pv = pPropVariant;
        *pv = default;

        // The PROPVARIANT was zeroed first, so vt stays VT_EMPTY until a case sets it, including
        // when an exception is caught.
        try
        {
            switch (value)
            {
                case null:
                    pv->vt = VT_EMPTY;
                    return S.S_OK;
                case sbyte v:
                    pv->cVal = v;
                    pv->vt = VT_I1;
                    return S.S_OK;
                case byte v:
                    pv->bVal = v;
                    pv->vt = VT_UI1;
                    return S.S_OK;
                case short v:
                    pv->iVal = v;
                    pv->vt = VT_I2;
                    return S.S_OK;
                case ushort v:
                    pv->uiVal = v;
                    pv->vt = VT_UI2;
                    return S.S_OK;
                case int v:
                    pv->lVal = v;
                    pv->vt = VT_I4;
                    return S.S_OK;
                case uint v:
                    pv->ulVal = v;
                    pv->vt = VT_UI4;
                    return S.S_OK;
                case long v:
                    pv->hVal.QuadPart = v;
                    pv->vt = VT_I8;
                    return S.S_OK;
                case ulong v:
                    pv->uhVal.QuadPart = v;
                    pv->vt = VT_UI8;
                    return S.S_OK;
                case float v:
                    pv->fltVal = v;
                    pv->vt = VT_R4;
                    return S.S_OK;
                case double v:
                    pv->dblVal = v;
                    pv->vt = VT_R8;
                    return S.S_OK;
                case bool v:
                    // true becomes -1 (all bits set), not 1.
                    pv->boolVal = ConvertBooleanToVARIANT_BOOL(v);
                    pv->vt = VT_BOOL;
                    return S.S_OK;
                case decimal v:
                    // ToOACurrency scales by 10,000 into a 64-bit integer, so 1.25m becomes 12500.
                    // A decimal out of range throws OverflowException, which the catch returns as
                    // its HRESULT.
                    pv->cyVal.int64 = decimal.ToOACurrency(v);
                    pv->vt = VT_CY;
                    return S.S_OK;
                case DateTime v:
                    // DateTime.Kind is dropped: the value comes back from FromNative as
                    // Unspecified.
                    pv->date = v.ToOADate();
                    pv->vt = VT_DATE;
                    return S.S_OK;
                case string v:
                    // The string is copied into CoTaskMem with a terminating null, which
                    // PropVariantClear frees.
                    pv->pwszVal = (char*)Marshal.StringToCoTaskMemUni(v);
                    pv->vt = VT_LPWSTR;
                    return S.S_OK;
                case char[] v:
                    {
                        // Unlike the other cases, this helper reports failure as an HRESULT. vt is
                        // set only on success, so a failed call leaves an empty PROPVARIANT.
                        HRESULT hr = StringToCoTaskMemAnsi(new string(v), &pv->pszVal);
                        if (hr.SUCCEEDED)
                        {
                            pv->vt = VT_LPSTR;
                        }

                        return hr;
                    }
                case Guid v:
                    // VT_CLSID holds a pointer, so even a single GUID is allocated as a
                    // one-element block.
                    pv->puuid = AllocVector(new ReadOnlySpan<Guid>(in v));
                    pv->vt = VT_CLSID;
                    return S.S_OK;
                case VariantBlob v:
                    pv->blob.pBlobData = AllocVector(v.Data.Span);
                    // cbSize counts bytes, which for byte data is the same as the element count.
                    pv->blob.cbSize = (uint)v.Data.Length;
                    pv->vt = VT_BLOB;
                    return S.S_OK;
                case sbyte[] v:
                    // Each vector case copies the array into a new CoTaskMem block and stores its
                    // length in cElems.
                    pv->cac.pElems = AllocVector<sbyte>(v);
                    pv->cac.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_I1;
                    return S.S_OK;
                case byte[] v:
                    pv->caub.pElems = AllocVector<byte>(v);
                    pv->caub.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_UI1;
                    return S.S_OK;
                case short[] v:
                    pv->cai.pElems = AllocVector<short>(v);
                    pv->cai.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_I2;
                    return S.S_OK;
                case ushort[] v:
                    pv->caui.pElems = AllocVector<ushort>(v);
                    pv->caui.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_UI2;
                    return S.S_OK;
                case int[] v:
                    pv->cal.pElems = AllocVector<int>(v);
                    pv->cal.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_I4;
                    return S.S_OK;
                case uint[] v:
                    pv->caul.pElems = AllocVector<uint>(v);
                    pv->caul.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_UI4;
                    return S.S_OK;
                case long[] v:
                    // long and LARGE_INTEGER are both 8 bytes, so the block is reinterpreted
                    // without conversion.
                    pv->cah.pElems = (LARGE_INTEGER*)AllocVector<long>(v);
                    pv->cah.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_I8;
                    return S.S_OK;
                case ulong[] v:
                    pv->cauh.pElems = (ULARGE_INTEGER*)AllocVector<ulong>(v);
                    pv->cauh.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_UI8;
                    return S.S_OK;
                case float[] v:
                    pv->caflt.pElems = AllocVector<float>(v);
                    pv->caflt.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_R4;
                    return S.S_OK;
                case double[] v:
                    pv->cadbl.pElems = AllocVector<double>(v);
                    pv->cadbl.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_R8;
                    return S.S_OK;
                case Guid[] v:
                    pv->cauuid.pElems = AllocVector<Guid>(v);
                    pv->cauuid.cElems = (uint)v.Length;
                    pv->vt = VT_VECTOR | VT_CLSID;
                    return S.S_OK;
                case bool[] v:
                    {
                        // The size is checked, so an oversized length throws and the catch turns
                        // it into an HRESULT. For example, 3 bools take 6 bytes.
                        short* pElems = (short*)Marshal.AllocCoTaskMem(checked(v.Length * sizeof(short)));
                        for (int i = 0; i < v.Length; ++i)
                        {
                            pElems[i] = ConvertBooleanToVARIANT_BOOL(v[i]);
                        }

                        pv->cabool.pElems = pElems;
                        pv->cabool.cElems = (uint)v.Length;
                        pv->vt = VT_VECTOR | VT_BOOL;
                        return S.S_OK;
                    }
                case string[] v:
                    {
                        // The pointer array is allocated first, then each string on its own.
                        // PropVariantClear frees both the strings and the array.
                        char** pElems = (char**)Marshal.AllocCoTaskMem(checked(v.Length * sizeof(char*)));
                        for (int i = 0; i < v.Length; ++i)
                        {
                            pElems[i] = (char*)Marshal.StringToCoTaskMemUni(v[i]);
                        }

                        pv->calpwstr.pElems = pElems;
                        pv->calpwstr.cElems = (uint)v.Length;
                        pv->vt = VT_VECTOR | VT_LPWSTR;
                        return S.S_OK;
                    }
                case char[][] v:
                    {
                        sbyte** pElems = (sbyte**)Marshal.AllocCoTaskMem(checked(v.Length * sizeof(sbyte*)));
                        for (int i = 0; i < v.Length; ++i)
                        {
                            // Each char[] is converted through the ANSI code page, as the scalar
                            // LPSTR case does.
                            pElems[i] = (sbyte*)Marshal.StringToCoTaskMemAnsi(new string(v[i]));
                        }

                        pv->calpstr.pElems = pElems;
                        pv->calpstr.cElems = (uint)v.Length;
                        pv->vt = VT_VECTOR | VT_LPSTR;
                        return S.S_OK;
                    }
                case IObjectRef:
                case IComObject:
                    {
                        void* pUnknown = null;
                        HRESULT hr = ComObject.GetIUnknown(value, IID.IID_IUnknown, &pUnknown);
                        // A failure returns its HRESULT with vt still empty.
                        if (hr.FAILED)
                        {
                            return hr;
                        }

                        pv->punkVal = (IUnknown*)pUnknown;
                        pv->vt = VT_UNKNOWN;
                        return S.S_OK;
                    }
                default:
                    // Any type with no case above, such as a TimeSpan or object[], ends here with
                    // the PROPVARIANT left empty.
                    return DISP_E_TYPEMISMATCH;
            }
        }
        catch (Exception ex)
        {
            // As in StringToBSTR, failures go back as their HRESULT rather than across the native
            // boundary.
            return ex.HResult;
        }
    }

    /// <summary>
    /// VARIANT_TRUE is -1, with all 16 bits set, not 1.
    /// </summary>
    private static short ConvertBooleanToVARIANT_BOOL(bool value) => value ? (short)-1 : (short)0;

    private static unsafe T[] CopyVector<T>(uint count, T* pElems)
        where T : unmanaged
    {
        // An empty vector may come with a null pointer, so no span is built over it: cElems 0
        // gives [] whatever pElems holds.
        if (count == 0)
        {
            return [];
        }

        // checked makes a count above int.MaxValue throw rather than wrap to a negative length.
        return new ReadOnlySpan<T>(pElems, checked((int)count)).ToArray();
    }

    private static unsafe T* AllocVector<T>(ReadOnlySpan<T> values)
        where T : unmanaged
    {
        // The byte size is checked: 4 doubles need 32 bytes, and a huge length throws rather than
        // allocating too little.
        T* pElems = (T*)Marshal.AllocCoTaskMem(checked(values.Length * sizeof(T)));
        values.CopyTo(new Span<T>(pElems, values.Length));
        return pElems;
    }
}
