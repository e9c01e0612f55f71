/*
 * Extension methods that produce a new reference to a font map, a GDI font map or a system font
 * set. Each one casts the reference to IObjectRef, calls its CreateRef with the interface's own
 * type, and casts the result back to that interface.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectWrite
{
    [SuppressMessage("Design", "CA1050:Declare types in namespaces", Justification = "Intentional")]
    public static class DirectWriteObjectRefExtensions
    {
        /// <summary>
        /// The final cast throws InvalidCastException if CreateRef returns an object that does not
        /// implement the requested interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IFontMap CreateRef(this IFontMap objectRef) => (IFontMap)((IObjectRef)objectRef).CreateRef(typeof(IFontMap));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IGdiFontMap CreateRef(this IGdiFontMap objectRef) => (IGdiFontMap)((IObjectRef)objectRef).CreateRef(typeof(IGdiFontMap));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static ISystemFonts CreateRef(this ISystemFonts objectRef) => (ISystemFonts)((IObjectRef)objectRef).CreateRef(typeof(ISystemFonts));
    }
}
