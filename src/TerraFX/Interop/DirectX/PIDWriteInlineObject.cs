using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteInlineObject pointer. Only the IUnknown and void* views exist, and the wrapper
/// is non-owning, so lifetime is governed elsewhere.
/// </summary>
public readonly unsafe ref struct PIDWriteInlineObject
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteInlineObject"/> to a <see cref="IDWriteInlineObject*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteInlineObject"/> to convert.</param>
    public static implicit operator IDWriteInlineObject*(PIDWriteInlineObject a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteInlineObject"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteInlineObject"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteInlineObject a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteInlineObject"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteInlineObject"/> to convert.</param>
    public static implicit operator void*(PIDWriteInlineObject a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteInlineObject*" /> value to a <see cref="PIDWriteInlineObject" />.</summary>
    public static implicit operator PIDWriteInlineObject(IDWriteInlineObject* a) => *(PIDWriteInlineObject*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field; the struct must stay pointer-sized for the address-reinterpreting conversion
    /// from IDWriteInlineObject* to be correct.
    /// </summary>
    private readonly IDWriteInlineObject* p;
}
