using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteColorGlyphRunEnumerator1 pointer. Only IUnknown and void* are offered as wider
/// views. Being a ref struct, it cannot be boxed or kept in a heap field.
/// </summary>
public readonly unsafe ref struct PIDWriteColorGlyphRunEnumerator1
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteColorGlyphRunEnumerator1"/> to a <see cref="IDWriteColorGlyphRunEnumerator1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteColorGlyphRunEnumerator1"/> to convert.</param>
    public static implicit operator IDWriteColorGlyphRunEnumerator1*(PIDWriteColorGlyphRunEnumerator1 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteColorGlyphRunEnumerator1"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteColorGlyphRunEnumerator1"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteColorGlyphRunEnumerator1 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteColorGlyphRunEnumerator1"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteColorGlyphRunEnumerator1"/> to convert.</param>
    public static implicit operator void*(PIDWriteColorGlyphRunEnumerator1 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteColorGlyphRunEnumerator1*" /> value to a <see cref="PIDWriteColorGlyphRunEnumerator1" />.</summary>
    public static implicit operator PIDWriteColorGlyphRunEnumerator1(IDWriteColorGlyphRunEnumerator1* a) => *(PIDWriteColorGlyphRunEnumerator1*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field. The pointer conversion copies the argument's bits straight into this layout, so
    /// the size must match a pointer exactly.
    /// </summary>
    private readonly IDWriteColorGlyphRunEnumerator1* p;
}
