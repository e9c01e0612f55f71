using PaintDotNet.Interop;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// The errors defined in <c>d3d11.h</c> (the D3D11_ERROR_* codes), as HRESULT values; each typed
/// <see cref="D3D11Exception"/> carries one of them as its HResult.
/// </summary>
internal enum D3D11Error
{
    [ExceptionMapping(null)] Ok = 0,

    [ExceptionMapping(typeof(D3D11TooManyUniqueStateObjectsException))] TooManyUniqueStateObjects = unchecked((int)0x887C0001),

    [ExceptionMapping(typeof(D3D11FileNotFoundException))] Direct3D11FileNotFound = unchecked((int)0x887C0002),

    [ExceptionMapping(typeof(D3D11TooManyUniqueViewObjectsException))] TooManyUniqueViewObjects = unchecked((int)0x887C0003),

    /// <summary>
    /// The first Map of a dynamic resource on a deferred context did not use WriteDiscard.
    /// </summary>
    DeferredContextMapWithoutInitialDiscard = unchecked((int)0x887C0004),
}
