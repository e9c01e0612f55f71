/*
 * Gives each internal effect interface its own CreateRef extension, so the compile-time type of
 * the receiver decides which typeof value goes to ObjectRefExtensions.CreateRef and which type the
 * result is cast to.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Typed wrappers over ObjectRefExtensions.CreateRef for internal transform and texture interfaces.
/// Each passes the interface type so the proxy made for it exposes that interface, and each casts
/// the result back to it.
/// </summary>
internal static partial class EffectsObjectRefExtensionsInternal
{
    /// <summary>
    /// The cast on the returned object is checked only at run time; if it does not implement
    /// IPass1GatherTransform, the cast throws InvalidCastException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HistogramEffect2.Impl.IPass1GatherTransform? CreateRef(this HistogramEffect2.Impl.IPass1GatherTransform? objectRef) => (HistogramEffect2.Impl.IPass1GatherTransform?)ObjectRefExtensions.CreateRef(objectRef, typeof(HistogramEffect2.Impl.IPass1GatherTransform));

    /// <summary>
    /// The type argument picks the proxy, so each overload must name its own interface and not a
    /// base interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IHlslBinaryTransform? CreateRef(this IHlslBinaryTransform? objectRef) => (IHlslBinaryTransform?)ObjectRefExtensions.CreateRef(objectRef, typeof(IHlslBinaryTransform));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IHlslTernaryTransform? CreateRef(this IHlslTernaryTransform? objectRef) => (IHlslTernaryTransform?)ObjectRefExtensions.CreateRef(objectRef, typeof(IHlslTernaryTransform));

    /// <summary>
    /// A variable typed as IPixelShaderResourceTexture reaches this overload whatever the runtime
    /// object is, so typeof(IPixelShaderResourceTexture) is what gets passed.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPixelShaderResourceTexture? CreateRef(this IPixelShaderResourceTexture? objectRef) => (IPixelShaderResourceTexture?)ObjectRefExtensions.CreateRef(objectRef, typeof(IPixelShaderResourceTexture));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPixelShaderResourceTexture1D? CreateRef(this IPixelShaderResourceTexture1D? objectRef) => (IPixelShaderResourceTexture1D?)ObjectRefExtensions.CreateRef(objectRef, typeof(IPixelShaderResourceTexture1D));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPixelShaderResourceTexture2D? CreateRef(this IPixelShaderResourceTexture2D? objectRef) => (IPixelShaderResourceTexture2D?)ObjectRefExtensions.CreateRef(objectRef, typeof(IPixelShaderResourceTexture2D));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPixelShaderResourceTexture3D? CreateRef(this IPixelShaderResourceTexture3D? objectRef) => (IPixelShaderResourceTexture3D?)ObjectRefExtensions.CreateRef(objectRef, typeof(IPixelShaderResourceTexture3D));

    /// <summary>
    /// A value whose static type is IPixelShaderResourceTexture binds to the overload above, not
    /// this one; it must be typed as the internal interface to pass
    /// typeof(IPixelShaderResourceTextureInternal).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPixelShaderResourceTextureInternal? CreateRef(this IPixelShaderResourceTextureInternal? objectRef) => (IPixelShaderResourceTextureInternal?)ObjectRefExtensions.CreateRef(objectRef, typeof(IPixelShaderResourceTextureInternal));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPixelShaderTransform? CreateRef(this IPixelShaderTransform? objectRef) => (IPixelShaderTransform?)ObjectRefExtensions.CreateRef(objectRef, typeof(IPixelShaderTransform));

    /// <summary>
    /// AggressiveInlining asks the JIT to inline each wrapper, which leaves only the CreateRef
    /// call, the typeof constant and the cast at the call site.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPixelShaderTransformImpl? CreateRef(this IPixelShaderTransformImpl? objectRef) => (IPixelShaderTransformImpl?)ObjectRefExtensions.CreateRef(objectRef, typeof(IPixelShaderTransformImpl));
}
