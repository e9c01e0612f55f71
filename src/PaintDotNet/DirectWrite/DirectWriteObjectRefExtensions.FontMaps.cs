/*
 * Gives the font-map and system-font interfaces typed CreateRef overloads. Each asks the object
 * for a new reference of its own interface type and casts the result back, so callers need not
 * cast from IObjectRef themselves.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite
{
    public static partial class DirectWriteObjectRefExtensions
    {
        /// <summary>
        /// The cast throws InvalidCastException if the reference returned for typeof(IFontMap) does
        /// not implement IFontMap. The other overloads behave the same for their own types.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFontMap CreateRef(this IFontMap objectRef) => (IFontMap)objectRef.CreateRef(typeof(IFontMap));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGdiFontMap CreateRef(this IGdiFontMap objectRef) => (IGdiFontMap)objectRef.CreateRef(typeof(IGdiFontMap));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISystemFonts CreateRef(this ISystemFonts objectRef) => (ISystemFonts)objectRef.CreateRef(typeof(ISystemFonts));
    }

    /// <summary>
    /// Same pattern for the internal interfaces, which are not visible outside the assembly.
    /// </summary>
    internal static partial class DirectWriteObjectRefExtensionsInternal
    {
        /// <summary>
        /// Public and internal overloads share the name CreateRef; the receiver's static type picks
        /// the overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFontMapInternal CreateRef(this IFontMapInternal objectRef) => (IFontMapInternal)objectRef.CreateRef(typeof(IFontMapInternal));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISystemFontsInternal CreateRef(this ISystemFontsInternal objectRef) => (ISystemFontsInternal)objectRef.CreateRef(typeof(ISystemFontsInternal));
    }
}
