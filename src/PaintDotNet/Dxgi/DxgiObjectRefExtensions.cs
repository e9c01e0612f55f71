/*
 * Gives each DXGI wrapper interface a CreateRef overload returning a reference typed as that same
 * interface. Each one passes its interface type to the Type-taking CreateRef and casts what comes
 * back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi;

public static class DxgiObjectRefExtensions
{
    /// <summary>
    /// Calling this on an IDxgiAdapter4 variable picks the IDxgiAdapter4 overload instead, since
    /// overload resolution follows the variable's compile-time type, not the object's runtime type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiAdapter CreateRef(this IDxgiAdapter objectRef) => (IDxgiAdapter)objectRef.CreateRef(typeof(IDxgiAdapter));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiAdapter1 CreateRef(this IDxgiAdapter1 objectRef) => (IDxgiAdapter1)objectRef.CreateRef(typeof(IDxgiAdapter1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiAdapter2 CreateRef(this IDxgiAdapter2 objectRef) => (IDxgiAdapter2)objectRef.CreateRef(typeof(IDxgiAdapter2));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiAdapter3 CreateRef(this IDxgiAdapter3 objectRef) => (IDxgiAdapter3)objectRef.CreateRef(typeof(IDxgiAdapter3));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiAdapter4 CreateRef(this IDxgiAdapter4 objectRef) => (IDxgiAdapter4)objectRef.CreateRef(typeof(IDxgiAdapter4));

    /// <summary>
    /// The Type argument and the cast must name the same interface; if they differ, a mismatch
    /// surfaces at the cast as InvalidCastException, not inside CreateRef.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiDebug CreateRef(this IDxgiDebug objectRef) => (IDxgiDebug)objectRef.CreateRef(typeof(IDxgiDebug));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiDebug1 CreateRef(this IDxgiDebug1 objectRef) => (IDxgiDebug1)objectRef.CreateRef(typeof(IDxgiDebug1));

    /// <summary>
    /// Adding a later device interface means adding an overload in this shape; without one, a call
    /// on that interface binds to whichever existing overload its type converts to, if any, and
    /// returns that narrower type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiDevice CreateRef(this IDxgiDevice objectRef) => (IDxgiDevice)objectRef.CreateRef(typeof(IDxgiDevice));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiDevice1 CreateRef(this IDxgiDevice1 objectRef) => (IDxgiDevice1)objectRef.CreateRef(typeof(IDxgiDevice1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiDevice2 CreateRef(this IDxgiDevice2 objectRef) => (IDxgiDevice2)objectRef.CreateRef(typeof(IDxgiDevice2));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiDevice3 CreateRef(this IDxgiDevice3 objectRef) => (IDxgiDevice3)objectRef.CreateRef(typeof(IDxgiDevice3));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiDevice4 CreateRef(this IDxgiDevice4 objectRef) => (IDxgiDevice4)objectRef.CreateRef(typeof(IDxgiDevice4));

    /// <summary>
    /// The returned reference is typed as the sub-object interface only; reaching a more specific
    /// interface from it needs its own CreateRef or a cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiDeviceSubObject CreateRef(this IDxgiDeviceSubObject objectRef) => (IDxgiDeviceSubObject)objectRef.CreateRef(typeof(IDxgiDeviceSubObject));

    /// <summary>
    /// A null result from CreateRef passes through the cast as null; only a non-null object of the
    /// wrong type throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiFactory CreateRef(this IDxgiFactory objectRef) => (IDxgiFactory)objectRef.CreateRef(typeof(IDxgiFactory));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiFactory1 CreateRef(this IDxgiFactory1 objectRef) => (IDxgiFactory1)objectRef.CreateRef(typeof(IDxgiFactory1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiFactory2 CreateRef(this IDxgiFactory2 objectRef) => (IDxgiFactory2)objectRef.CreateRef(typeof(IDxgiFactory2));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiFactory3 CreateRef(this IDxgiFactory3 objectRef) => (IDxgiFactory3)objectRef.CreateRef(typeof(IDxgiFactory3));

    /// <summary>
    /// The numbered factory overloads differ only in type names, so a typo in one still compiles
    /// and fails only when that overload runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiFactory4 CreateRef(this IDxgiFactory4 objectRef) => (IDxgiFactory4)objectRef.CreateRef(typeof(IDxgiFactory4));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiFactory5 CreateRef(this IDxgiFactory5 objectRef) => (IDxgiFactory5)objectRef.CreateRef(typeof(IDxgiFactory5));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiFactory6 CreateRef(this IDxgiFactory6 objectRef) => (IDxgiFactory6)objectRef.CreateRef(typeof(IDxgiFactory6));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiFactory7 CreateRef(this IDxgiFactory7 objectRef) => (IDxgiFactory7)objectRef.CreateRef(typeof(IDxgiFactory7));

    /// <summary>
    /// Code holding only the base IDxgiObject type lands here and gets back a reference typed no
    /// more specifically than that.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiObject CreateRef(this IDxgiObject objectRef) => (IDxgiObject)objectRef.CreateRef(typeof(IDxgiObject));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiOutput CreateRef(this IDxgiOutput objectRef) => (IDxgiOutput)objectRef.CreateRef(typeof(IDxgiOutput));

    /// <summary>
    /// Output overloads one through six follow the same rule: the variable's declared level decides
    /// which runs and what type comes back.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiOutput1 CreateRef(this IDxgiOutput1 objectRef) => (IDxgiOutput1)objectRef.CreateRef(typeof(IDxgiOutput1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiOutput2 CreateRef(this IDxgiOutput2 objectRef) => (IDxgiOutput2)objectRef.CreateRef(typeof(IDxgiOutput2));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiOutput3 CreateRef(this IDxgiOutput3 objectRef) => (IDxgiOutput3)objectRef.CreateRef(typeof(IDxgiOutput3));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiOutput4 CreateRef(this IDxgiOutput4 objectRef) => (IDxgiOutput4)objectRef.CreateRef(typeof(IDxgiOutput4));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiOutput5 CreateRef(this IDxgiOutput5 objectRef) => (IDxgiOutput5)objectRef.CreateRef(typeof(IDxgiOutput5));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiOutput6 CreateRef(this IDxgiOutput6 objectRef) => (IDxgiOutput6)objectRef.CreateRef(typeof(IDxgiOutput6));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiOutputDuplication CreateRef(this IDxgiOutputDuplication objectRef) => (IDxgiOutputDuplication)objectRef.CreateRef(typeof(IDxgiOutputDuplication));

    /// <summary>
    /// Resource and surface overloads likewise return what CreateRef gives back, not the receiver
    /// itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiResource CreateRef(this IDxgiResource objectRef) => (IDxgiResource)objectRef.CreateRef(typeof(IDxgiResource));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiResource1 CreateRef(this IDxgiResource1 objectRef) => (IDxgiResource1)objectRef.CreateRef(typeof(IDxgiResource1));

    /// <summary>
    /// AggressiveInlining lets the JIT place these one-line forwards directly in the caller,
    /// avoiding an extra call frame per reference made.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiSurface CreateRef(this IDxgiSurface objectRef) => (IDxgiSurface)objectRef.CreateRef(typeof(IDxgiSurface));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiSurface1 CreateRef(this IDxgiSurface1 objectRef) => (IDxgiSurface1)objectRef.CreateRef(typeof(IDxgiSurface1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiSurface2 CreateRef(this IDxgiSurface2 objectRef) => (IDxgiSurface2)objectRef.CreateRef(typeof(IDxgiSurface2));

    /// <summary>
    /// The static return type matches the receiver, which lets callers use members of that same
    /// swap chain level without a further cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiSwapChain CreateRef(this IDxgiSwapChain objectRef) => (IDxgiSwapChain)objectRef.CreateRef(typeof(IDxgiSwapChain));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiSwapChain1 CreateRef(this IDxgiSwapChain1 objectRef) => (IDxgiSwapChain1)objectRef.CreateRef(typeof(IDxgiSwapChain1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiSwapChain2 CreateRef(this IDxgiSwapChain2 objectRef) => (IDxgiSwapChain2)objectRef.CreateRef(typeof(IDxgiSwapChain2));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiSwapChain3 CreateRef(this IDxgiSwapChain3 objectRef) => (IDxgiSwapChain3)objectRef.CreateRef(typeof(IDxgiSwapChain3));

    /// <summary>
    /// For an interface with no overload here, a caller can call the Type-taking CreateRef and cast
    /// the result itself, as these bodies do.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDxgiSwapChain4 CreateRef(this IDxgiSwapChain4 objectRef) => (IDxgiSwapChain4)objectRef.CreateRef(typeof(IDxgiSwapChain4));
}
