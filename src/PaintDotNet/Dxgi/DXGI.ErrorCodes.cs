namespace PaintDotNet.Dxgi;

/// <summary>
/// Inside this namespace <c>DXGI</c> names this class rather than the interop one, so the DXGI
/// error codes that the wrappers compare results with (<c>DXGI.DXGI_ERROR_NOT_FOUND</c>...) are
/// repeated here from the interop constants.
/// </summary>
internal static partial class DXGI
{
    internal const int DXGI_ERROR_INVALID_CALL = TerraFX.Interop.DirectX.DXGI.DXGI_ERROR_INVALID_CALL;

    internal const int DXGI_ERROR_NOT_FOUND = TerraFX.Interop.DirectX.DXGI.DXGI_ERROR_NOT_FOUND;
}
