using PaintDotNet.ComponentModel;

namespace PaintDotNet.Interop;

/// <summary>
/// An object reference whose native interface can be handed to a native call: the wrappers cast
/// the references they are given to this and take the interface with the GetIUnknown forms of
/// <see cref="ObjectRefGetIUnknownExtensions"/> (a wrapper answers with its own native object, a
/// proxy with its innermost reference's, and a managed object with its CCW). Every
/// <see cref="RefTrackedObject"/> implements it.
/// </summary>
internal interface IGetHandle
    : IObjectRef
{
}
