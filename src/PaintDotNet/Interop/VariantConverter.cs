/*
 * Converts between managed objects and native VARIANT values by reinterpreting each VARIANT
 * pointer as a PROPVARIANT and passing it to the PROPVARIANT overloads. Its string helpers report
 * problems as HRESULTs instead of throwing.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using Ptr = PointerToolkit.Ptr<byte>;

namespace PaintDotNet.Interop;
internal static partial class VariantConverter
{
    public static unsafe object? FromNative(VARIANT* pVariant)
    {
        var pVar = (TerraFX.Interop.Windows.PROPVARIANT*)pVariant;
        return FromNative(pVar);
    }

    public static unsafe HRESULT ToNative(object? value, VARIANT* pVariant)
    {
        if (pVariant == null)
        {
            return E.E_POINTER;
        }
        else
        {
            return ToNative(value, (TerraFX.Interop.Windows.PROPVARIANT*)pVariant);
        }
    }

    private static unsafe HRESULT StringToBSTR(string? @string, char** pbstr)
    {
        if (pbstr == null)
        {
            return E.E_POINTER;
        }
        else if (pbstr[0] != null)
        {
            return E.E_FAIL;
        }

        // A null string leaves the slot null and still reports success.
        if (@string is null)
        {
            return S.S_OK;
        }

        try
        {
            *pbstr = (char*)Marshal.StringToBSTR(@string);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            return ex.HResult;
        }        
    }

    private static unsafe HRESULT StringToCoTaskMemAnsi(string? @string, sbyte** ppstr)
    {
        if (ppstr == null)
        {
            return E.E_POINTER;
        }
        else if (ppstr[0] != null)
        {
            return E.E_FAIL;
        }

        if (@string is null)
        {
            return S.S_OK;
        }

        try
        {
            *ppstr = (sbyte*)Marshal.StringToCoTaskMemAnsi(@string);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            return ex.HResult;
        }
    }

    private static unsafe char[] PtrToCharArrayAnsi(sbyte* psz)
    {
        // A null pointer produces an empty array rather than null.
        return (Marshal.PtrToStringAnsi((nint)psz)?.ToCharArray()) ?? [];
    }

    private static BOOL ConvertBooleanToBOOL(bool value) => value;
    /// <summary>
    /// Any nonzero VARIANT_BOOL counts as true, not only -1.
    /// </summary>
    private static bool ConvertVARIANT_BOOLToBoolean(short value) => value != 0;

    /// <summary>
    /// CY stores currency as a 64-bit integer scaled by 10,000; for example, 12345 becomes 1.2345m.
    /// </summary>
    private static decimal ConvertOACurrencyToDecimal(CY value) => decimal.FromOACurrency(value.int64);
}
