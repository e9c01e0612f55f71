using PaintDotNet.Interop;

namespace PaintDotNet.Direct3D11
{
    /// <summary>
    /// The errors defined in <c>d3d11.h</c> (the D3D11_ERROR_* codes), as HRESULT values; each
    /// <see cref="Direct3D11Exception"/> carries one of them as its HResult.
    /// </summary>
    public enum Direct3D11Error
    {
        [ExceptionMapping(null)]
        Ok = 0,

        [ExceptionMapping(typeof(TooManyUniqueStateObjectsException))]
        TooManyUniqueStateObjects = unchecked((int)0x887C0001),

        [ExceptionMapping(typeof(Direct3D11FileNotFoundException))]
        Direct3D11FileNotFound = unchecked((int)0x887C0002),

        [ExceptionMapping(typeof(TooManyUniqueViewObjectsException))]
        TooManyUniqueViewObjects = unchecked((int)0x887C0003),

        [ExceptionMapping(typeof(DeferredContextMapWithoutInitialDiscardException))]
        DeferredContextMapWithoutInitialDiscard = unchecked((int)0x887C0004),
    }
}
