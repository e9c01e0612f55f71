// Stand-in for ComputeSharp's Bool (see the project file): the 4-byte boolean of HLSL constant
// buffers, which converts to and from bool.
using System.Runtime.InteropServices;

namespace ComputeSharp;

[StructLayout(LayoutKind.Sequential, Size = 4)]
public readonly struct Bool : IEquatable<Bool>
{
    private readonly int value;

    public Bool(bool value)
    {
        this.value = value ? 1 : 0;
    }

    public static implicit operator bool(Bool b) => b.value != 0;

    public static implicit operator Bool(bool b) => new(b);

    public bool Equals(Bool other) => (bool)this == (bool)other;

    public override bool Equals(object? obj) => obj is Bool other && Equals(other);

    public override int GetHashCode() => ((bool)this).GetHashCode();

    public override string ToString() => ((bool)this).ToString();
}
