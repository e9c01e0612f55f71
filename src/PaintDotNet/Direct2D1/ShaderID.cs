using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The GUID under which a shader's bytecode is loaded into an effect context and later named by
/// draw and compute infos. It holds only the GUID, so a ShaderID* is passed to Direct2D as a
/// Guid*.
/// </summary>
public readonly struct ShaderID
    : IEquatable<ShaderID>
{
    private readonly Guid guid;

    public Guid Guid
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.guid;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ShaderID(in Guid guid)
    {
        this.guid = guid;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ShaderID(in Guid guid) => new(in guid);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Guid(in ShaderID shaderID) => shaderID.guid;

    public bool Equals(ShaderID other) => this.guid.Equals(other.guid);

    public override bool Equals([NotNullWhen(true)] object? obj) => obj is ShaderID other && Equals(other);

    public override int GetHashCode() => this.guid.GetHashCode();

    public static bool operator ==(ShaderID a, ShaderID b) => a.Equals(b);

    public static bool operator !=(ShaderID a, ShaderID b) => !a.Equals(b);

    public override string ToString() => this.guid.ToString();
}
