using TerraFX.Interop.Windows;

namespace PaintDotNet;

/// <summary>
/// The HRESULT values that the program names as static members of <see cref="HRESULT"/>
/// (<c>HRESULT.S_OK</c>, <c>HRESULT.E_POINTER</c>...): the interop HRESULT has no such members of
/// its own, so they are given here, over the constants of the Windows headers. Declared in the
/// PaintDotNet namespace, they are seen from every namespace of the program.
/// </summary>
internal static class HRESULTValues
{
    extension(HRESULT)
    {
        public static HRESULT S_OK => S.S_OK;
        public static HRESULT S_FALSE => S.S_FALSE;
        public static HRESULT E_INVALIDARG => E.E_INVALIDARG;
        public static HRESULT E_POINTER => E.E_POINTER;
        public static HRESULT E_NOT_SUFFICIENT_BUFFER => E.E_NOT_SUFFICIENT_BUFFER;
        public static HRESULT WINCODEC_ERR_UNSUPPORTEDOPERATION => WINCODEC_ERR.WINCODEC_ERR_UNSUPPORTEDOPERATION;
        public static HRESULT WINCODEC_ERR_INSUFFICIENTBUFFER => TerraFX.Interop.Windows.Windows.WINCODEC_ERR_INSUFFICIENTBUFFER;
        public static HRESULT WINCODEC_ERR_WRONGSTATE => TerraFX.Interop.Windows.Windows.WINCODEC_ERR_WRONGSTATE;
        public static HRESULT WINCODEC_ERR_PALETTEUNAVAILABLE => TerraFX.Interop.Windows.Windows.WINCODEC_ERR_PALETTEUNAVAILABLE;
        public static HRESULT WINCODEC_ERR_NOTINITIALIZED => TerraFX.Interop.Windows.Windows.WINCODEC_ERR_NOTINITIALIZED;
        public static HRESULT UI_E_STORYBOARD_ACTIVE => TerraFX.Interop.Windows.Windows.UI_E_STORYBOARD_ACTIVE;
    }
}
