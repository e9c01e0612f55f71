using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps one ID3D11VertexShader pointer, with no ownership. Casting up to ID3D11DeviceChild or
/// IUnknown returns the same address, and a null pointer stays null through every conversion.
/// </summary>
public readonly unsafe ref struct PID3D11VertexShader
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PID3D11VertexShader"/> to a <see cref="ID3D11VertexShader*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PID3D11VertexShader"/> to convert.</param>
    public static implicit operator ID3D11VertexShader*(PID3D11VertexShader a) => a.p;

    /// <summary>
    /// Converts a <see cref="PID3D11VertexShader"/> to a <see cref="ID3D11DeviceChild*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PID3D11VertexShader"/> to convert.</param>
    public static implicit operator ID3D11DeviceChild*(PID3D11VertexShader a) => (ID3D11DeviceChild*)a.p;

    /// <summary>
    /// Converts a <see cref="PID3D11VertexShader"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PID3D11VertexShader"/> to convert.</param>
    public static implicit operator IUnknown*(PID3D11VertexShader a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PID3D11VertexShader"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PID3D11VertexShader"/> to convert.</param>
    public static implicit operator void*(PID3D11VertexShader a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="ID3D11VertexShader*" /> value to a <see cref="PID3D11VertexShader" />.</summary>
    public static implicit operator PID3D11VertexShader(ID3D11VertexShader* a) => *(PID3D11VertexShader*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field, so the struct is one pointer wide. The reinterpreting conversion from
    /// ID3D11VertexShader* depends on that, and a second field would make it read past the
    /// argument.
    /// </summary>
    private readonly ID3D11VertexShader* p;
}
