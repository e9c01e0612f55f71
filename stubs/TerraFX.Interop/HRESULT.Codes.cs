namespace TerraFX.Interop.Windows
{
    /// <summary>
    /// The result codes that the program names through the HRESULT type itself
    /// (<c>HRESULT.S_OK</c>, <c>HRESULT.E_POINTER</c>...), the same values as the winerror.h
    /// constants.
    /// </summary>
    public readonly partial struct HRESULT
    {
        public const int S_OK = S.S_OK;
        public const int S_FALSE = S.S_FALSE;
        public const int E_POINTER = E.E_POINTER;
        public const int E_INVALIDARG = E.E_INVALIDARG;
        public const int E_NOT_SUFFICIENT_BUFFER = E.E_NOT_SUFFICIENT_BUFFER;
        public const int UI_E_STORYBOARD_ACTIVE = Windows.UI_E_STORYBOARD_ACTIVE;
        public const int WINCODEC_ERR_INSUFFICIENTBUFFER = Windows.WINCODEC_ERR_INSUFFICIENTBUFFER;
        public const int WINCODEC_ERR_NOTINITIALIZED = Windows.WINCODEC_ERR_NOTINITIALIZED;
        public const int WINCODEC_ERR_PALETTEUNAVAILABLE = Windows.WINCODEC_ERR_PALETTEUNAVAILABLE;
        public const int WINCODEC_ERR_UNSUPPORTEDOPERATION = WINCODEC_ERR.WINCODEC_ERR_UNSUPPORTEDOPERATION;
        public const int WINCODEC_ERR_WRONGSTATE = Windows.WINCODEC_ERR_WRONGSTATE;
    }
}
