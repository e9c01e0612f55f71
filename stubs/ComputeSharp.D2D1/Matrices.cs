// Stand-in for ComputeSharp's HLSL matrix types (see the project file): row-major matrices whose
// product with a row vector (v * m) is HLSL's mul(v, m).
using System.Runtime.InteropServices;

namespace ComputeSharp;

/// <summary>
/// Multiplies on the CPU, as in HLSL mul(v, m); ComputeSharp's own HLSL types are for shader code
/// and throw when their operators run outside a shader.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct Float3x3
{
    public float M11, M12, M13;
    public float M21, M22, M23;
    public float M31, M32, M33;

    public Float3x3(
        float m11, float m12, float m13,
        float m21, float m22, float m23,
        float m31, float m32, float m33)
    {
        M11 = m11; M12 = m12; M13 = m13;
        M21 = m21; M22 = m22; M23 = m23;
        M31 = m31; M32 = m32; M33 = m33;
    }

    public static Float3 operator *(Float3 v, Float3x3 m) => new(
        v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31,
        v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32,
        v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33);
}

[StructLayout(LayoutKind.Sequential)]
public struct Float4x4
{
    public float M11, M12, M13, M14;
    public float M21, M22, M23, M24;
    public float M31, M32, M33, M34;
    public float M41, M42, M43, M44;

    public static Float4 operator *(Float4 v, Float4x4 m) => new(
        v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + v.W * m.M41,
        v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + v.W * m.M42,
        v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + v.W * m.M43,
        v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + v.W * m.M44);
}
