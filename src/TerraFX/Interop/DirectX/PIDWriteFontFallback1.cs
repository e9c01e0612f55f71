using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFontFallback1 pointer. The IDWriteFontFallback view works by plain cast because
/// the derived interface extends the base vtable in place. A ref struct, it lives only on the
/// stack.
/// </summary>
public readonly unsafe ref struct PIDWriteFontFallback1
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFallback1"/> to a <see cref="IDWriteFontFallback1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFallback1"/> to convert.</param>
    public static implicit operator IDWriteFontFallback1*(PIDWriteFontFallback1 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFallback1"/> to a <see cref="IDWriteFontFallback*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFallback1"/> to convert.</param>
    public static implicit operator IDWriteFontFallback*(PIDWriteFontFallback1 a) => (IDWriteFontFallback*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFallback1"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFallback1"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFontFallback1 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFallback1"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFallback1"/> to convert.</param>
    public static implicit operator void*(PIDWriteFontFallback1 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFontFallback1*" /> value to a <see cref="PIDWriteFontFallback1" />.</summary>
    public static implicit operator PIDWriteFontFallback1(IDWriteFontFallback1* a) => *(PIDWriteFontFallback1*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field. The pointer-to-wrapper operator dereferences the argument's address as this
    /// type, so the struct must stay exactly pointer-sized.
    /// </summary>
    private readonly IDWriteFontFallback1* p;
}
