/*
 * Gives each listed interface its own CreateRef extension, so callers get a new reference back
 * already typed as that interface instead of as the untyped result of
 * ObjectRefExtensions.CreateRef. Each wrapper is a single expression that forwards the receiver
 * and the typeof of its own parameter type, then casts the returned object. The class holds no
 * state, so the wrappers do not depend on each other or on call order.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Typed CreateRef wrappers over ObjectRefExtensions.CreateRef. Each passes its own interface type,
/// and the result is cast back to that type.
/// </summary>
internal static partial class DirectWriteObjectRefExtensionsInternal
{
    /// <summary>
    /// Each call creates a new reference that the caller must dispose, separate from the source
    /// reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IColorGlyphRunEnumerator CreateRef(this IColorGlyphRunEnumerator objectRef) => (IColorGlyphRunEnumerator)ObjectRefExtensions.CreateRef(objectRef, typeof(IColorGlyphRunEnumerator));

    /// <summary>
    /// Every wrapper below follows this shape. A new one must pass typeof of its own parameter
    /// type, because a mismatched type would make the cast that follows throw InvalidCastException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFontFace6 CreateRef(this IFontFace6 objectRef) => (IFontFace6)ObjectRefExtensions.CreateRef(objectRef, typeof(IFontFace6));

    /// <summary>
    /// Overloads are picked by the receiver's compile-time type. A variable declared as IFontFace7
    /// binds here, not to the IFontFace6 wrapper above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFontFace7 CreateRef(this IFontFace7 objectRef) => (IFontFace7)ObjectRefExtensions.CreateRef(objectRef, typeof(IFontFace7));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFontFallback CreateRef(this IFontFallback objectRef) => (IFontFallback)ObjectRefExtensions.CreateRef(objectRef, typeof(IFontFallback));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFontFallbackBuilder CreateRef(this IFontFallbackBuilder objectRef) => (IFontFallbackBuilder)ObjectRefExtensions.CreateRef(objectRef, typeof(IFontFallbackBuilder));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFontFile CreateRef(this IFontFile objectRef) => (IFontFile)ObjectRefExtensions.CreateRef(objectRef, typeof(IFontFile));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFontFileLoader CreateRef(this IFontFileLoader objectRef) => (IFontFileLoader)ObjectRefExtensions.CreateRef(objectRef, typeof(IFontFileLoader));

    /// <summary>
    /// The returned reference is independent of the receiver, so disposing one leaves the other
    /// usable.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFontSet CreateRef(this IFontSet objectRef) => (IFontSet)ObjectRefExtensions.CreateRef(objectRef, typeof(IFontSet));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFontSetBuilder CreateRef(this IFontSetBuilder objectRef) => (IFontSetBuilder)ObjectRefExtensions.CreateRef(objectRef, typeof(IFontSetBuilder));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGlyphRunAnalysis CreateRef(this IGlyphRunAnalysis objectRef) => (IGlyphRunAnalysis)ObjectRefExtensions.CreateRef(objectRef, typeof(IGlyphRunAnalysis));

    /// <summary>
    /// The cast is a reference conversion and does not wrap or copy the object that
    /// ObjectRefExtensions.CreateRef returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IInMemoryFontFileLoader CreateRef(this IInMemoryFontFileLoader objectRef) => (IInMemoryFontFileLoader)ObjectRefExtensions.CreateRef(objectRef, typeof(IInMemoryFontFileLoader));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static INumberSubstitution CreateRef(this INumberSubstitution objectRef) => (INumberSubstitution)ObjectRefExtensions.CreateRef(objectRef, typeof(INumberSubstitution));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPaintReader CreateRef(this IPaintReader objectRef) => (IPaintReader)ObjectRefExtensions.CreateRef(objectRef, typeof(IPaintReader));

    /// <summary>
    /// AggressiveInlining lets the JIT fold each wrapper into its caller, so the typed form costs
    /// no extra call over using ObjectRefExtensions.CreateRef directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITextAnalysisSource CreateRef(this ITextAnalysisSource objectRef) => (ITextAnalysisSource)ObjectRefExtensions.CreateRef(objectRef, typeof(ITextAnalysisSource));
}
