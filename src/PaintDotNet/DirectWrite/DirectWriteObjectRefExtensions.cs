/*
 * Gives each DirectWrite object-ref interface a CreateRef overload that keeps its static type.
 * Every overload passes its interface's own Type to the untyped IObjectRef.CreateRef(Type), then
 * casts the returned object back to that interface, so callers need no cast of their own.
 * Extension overloads are chosen at compile time, so the declared type of the variable decides
 * which overload runs, not the runtime type of the object behind it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite
{
    public static partial class DirectWriteObjectRefExtensions
    {
        /// <summary>
        /// The requested type is the interface itself, not objectRef.GetType(), so the reference is
        /// asked for as an IDirectWriteFactory. If the returned object does not implement that
        /// interface, the cast throws InvalidCastException; a null result passes through as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDirectWriteFactory CreateRef(this IDirectWriteFactory objectRef) =>
            (IDirectWriteFactory)objectRef.CreateRef(typeof(IDirectWriteFactory));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDirectWriteGdiInterop CreateRef(this IDirectWriteGdiInterop objectRef) =>
            (IDirectWriteGdiInterop)objectRef.CreateRef(typeof(IDirectWriteGdiInterop));

        /// <summary>
        /// Same pattern as above: a variable typed as IFont picks this overload. The Type argument
        /// and the cast must name the same interface, or the cast can fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFont CreateRef(this IFont objectRef) =>
            (IFont)objectRef.CreateRef(typeof(IFont));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFontCollection CreateRef(this IFontCollection objectRef) =>
            (IFontCollection)objectRef.CreateRef(typeof(IFontCollection));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFontFace CreateRef(this IFontFace objectRef) =>
            (IFontFace)objectRef.CreateRef(typeof(IFontFace));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFontFamily CreateRef(this IFontFamily objectRef) =>
            (IFontFamily)objectRef.CreateRef(typeof(IFontFamily));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFontList CreateRef(this IFontList objectRef) =>
            (IFontList)objectRef.CreateRef(typeof(IFontList));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IInlineObject CreateRef(this IInlineObject objectRef) =>
            (IInlineObject)objectRef.CreateRef(typeof(IInlineObject));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ILocalizedStrings CreateRef(this ILocalizedStrings objectRef) =>
            (ILocalizedStrings)objectRef.CreateRef(typeof(ILocalizedStrings));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITextFormat CreateRef(this ITextFormat objectRef) =>
            (ITextFormat)objectRef.CreateRef(typeof(ITextFormat));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITextLayout CreateRef(this ITextLayout objectRef) =>
            (ITextLayout)objectRef.CreateRef(typeof(ITextLayout));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITextPixelSnapping CreateRef(this ITextPixelSnapping objectRef) =>
            (ITextPixelSnapping)objectRef.CreateRef(typeof(ITextPixelSnapping));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITextRenderer CreateRef(this ITextRenderer objectRef) =>
            (ITextRenderer)objectRef.CreateRef(typeof(ITextRenderer));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITextRenderingParameters CreateRef(this ITextRenderingParameters objectRef) =>
            (ITextRenderingParameters)objectRef.CreateRef(typeof(ITextRenderingParameters));

        /// <summary>
        /// When adding an overload for another interface, make the parameter type, the typeof
        /// argument and the cast all the same interface, as every overload here does.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITypography CreateRef(this ITypography objectRef) =>
            (ITypography)objectRef.CreateRef(typeof(ITypography));
    }
}
