// Stand-in for ComputeSharp's Hlsl intrinsics (see the project file): each does on the CPU the
// arithmetic that the HLSL intrinsic of the same name does on the GPU, component by component.
// Made by gen/hlsl.py.
using System.Runtime.CompilerServices;

namespace ComputeSharp;

public static partial class Hlsl
{
    public static float Abs(float x) => MathF.Abs(x);
    public static Float2 Abs(Float2 x) => new(MathF.Abs(x.X), MathF.Abs(x.Y));
    public static Float3 Abs(Float3 x) => new(MathF.Abs(x.X), MathF.Abs(x.Y), MathF.Abs(x.Z));
    public static Float4 Abs(Float4 x) => new(MathF.Abs(x.X), MathF.Abs(x.Y), MathF.Abs(x.Z), MathF.Abs(x.W));

    public static float Floor(float x) => MathF.Floor(x);
    public static Float2 Floor(Float2 x) => new(MathF.Floor(x.X), MathF.Floor(x.Y));
    public static Float3 Floor(Float3 x) => new(MathF.Floor(x.X), MathF.Floor(x.Y), MathF.Floor(x.Z));
    public static Float4 Floor(Float4 x) => new(MathF.Floor(x.X), MathF.Floor(x.Y), MathF.Floor(x.Z), MathF.Floor(x.W));

    public static float Ceil(float x) => MathF.Ceiling(x);
    public static Float2 Ceil(Float2 x) => new(MathF.Ceiling(x.X), MathF.Ceiling(x.Y));
    public static Float3 Ceil(Float3 x) => new(MathF.Ceiling(x.X), MathF.Ceiling(x.Y), MathF.Ceiling(x.Z));
    public static Float4 Ceil(Float4 x) => new(MathF.Ceiling(x.X), MathF.Ceiling(x.Y), MathF.Ceiling(x.Z), MathF.Ceiling(x.W));

    public static float Round(float x) => MathF.Round(x);
    public static Float2 Round(Float2 x) => new(MathF.Round(x.X), MathF.Round(x.Y));
    public static Float3 Round(Float3 x) => new(MathF.Round(x.X), MathF.Round(x.Y), MathF.Round(x.Z));
    public static Float4 Round(Float4 x) => new(MathF.Round(x.X), MathF.Round(x.Y), MathF.Round(x.Z), MathF.Round(x.W));

    public static float Frac(float x) => (x - MathF.Floor(x));
    public static Float2 Frac(Float2 x) => new((x.X - MathF.Floor(x.X)), (x.Y - MathF.Floor(x.Y)));
    public static Float3 Frac(Float3 x) => new((x.X - MathF.Floor(x.X)), (x.Y - MathF.Floor(x.Y)), (x.Z - MathF.Floor(x.Z)));
    public static Float4 Frac(Float4 x) => new((x.X - MathF.Floor(x.X)), (x.Y - MathF.Floor(x.Y)), (x.Z - MathF.Floor(x.Z)), (x.W - MathF.Floor(x.W)));

    public static float Trunc(float x) => MathF.Truncate(x);
    public static Float2 Trunc(Float2 x) => new(MathF.Truncate(x.X), MathF.Truncate(x.Y));
    public static Float3 Trunc(Float3 x) => new(MathF.Truncate(x.X), MathF.Truncate(x.Y), MathF.Truncate(x.Z));
    public static Float4 Trunc(Float4 x) => new(MathF.Truncate(x.X), MathF.Truncate(x.Y), MathF.Truncate(x.Z), MathF.Truncate(x.W));

    public static float Saturate(float x) => Math.Clamp(x, 0f, 1f);
    public static Float2 Saturate(Float2 x) => new(Math.Clamp(x.X, 0f, 1f), Math.Clamp(x.Y, 0f, 1f));
    public static Float3 Saturate(Float3 x) => new(Math.Clamp(x.X, 0f, 1f), Math.Clamp(x.Y, 0f, 1f), Math.Clamp(x.Z, 0f, 1f));
    public static Float4 Saturate(Float4 x) => new(Math.Clamp(x.X, 0f, 1f), Math.Clamp(x.Y, 0f, 1f), Math.Clamp(x.Z, 0f, 1f), Math.Clamp(x.W, 0f, 1f));

    public static float Sin(float x) => MathF.Sin(x);
    public static Float2 Sin(Float2 x) => new(MathF.Sin(x.X), MathF.Sin(x.Y));
    public static Float3 Sin(Float3 x) => new(MathF.Sin(x.X), MathF.Sin(x.Y), MathF.Sin(x.Z));
    public static Float4 Sin(Float4 x) => new(MathF.Sin(x.X), MathF.Sin(x.Y), MathF.Sin(x.Z), MathF.Sin(x.W));

    public static float Cos(float x) => MathF.Cos(x);
    public static Float2 Cos(Float2 x) => new(MathF.Cos(x.X), MathF.Cos(x.Y));
    public static Float3 Cos(Float3 x) => new(MathF.Cos(x.X), MathF.Cos(x.Y), MathF.Cos(x.Z));
    public static Float4 Cos(Float4 x) => new(MathF.Cos(x.X), MathF.Cos(x.Y), MathF.Cos(x.Z), MathF.Cos(x.W));

    public static float Tan(float x) => MathF.Tan(x);
    public static Float2 Tan(Float2 x) => new(MathF.Tan(x.X), MathF.Tan(x.Y));
    public static Float3 Tan(Float3 x) => new(MathF.Tan(x.X), MathF.Tan(x.Y), MathF.Tan(x.Z));
    public static Float4 Tan(Float4 x) => new(MathF.Tan(x.X), MathF.Tan(x.Y), MathF.Tan(x.Z), MathF.Tan(x.W));

    public static float Asin(float x) => MathF.Asin(x);
    public static Float2 Asin(Float2 x) => new(MathF.Asin(x.X), MathF.Asin(x.Y));
    public static Float3 Asin(Float3 x) => new(MathF.Asin(x.X), MathF.Asin(x.Y), MathF.Asin(x.Z));
    public static Float4 Asin(Float4 x) => new(MathF.Asin(x.X), MathF.Asin(x.Y), MathF.Asin(x.Z), MathF.Asin(x.W));

    public static float Acos(float x) => MathF.Acos(x);
    public static Float2 Acos(Float2 x) => new(MathF.Acos(x.X), MathF.Acos(x.Y));
    public static Float3 Acos(Float3 x) => new(MathF.Acos(x.X), MathF.Acos(x.Y), MathF.Acos(x.Z));
    public static Float4 Acos(Float4 x) => new(MathF.Acos(x.X), MathF.Acos(x.Y), MathF.Acos(x.Z), MathF.Acos(x.W));

    public static float Atan(float x) => MathF.Atan(x);
    public static Float2 Atan(Float2 x) => new(MathF.Atan(x.X), MathF.Atan(x.Y));
    public static Float3 Atan(Float3 x) => new(MathF.Atan(x.X), MathF.Atan(x.Y), MathF.Atan(x.Z));
    public static Float4 Atan(Float4 x) => new(MathF.Atan(x.X), MathF.Atan(x.Y), MathF.Atan(x.Z), MathF.Atan(x.W));

    public static float Sinh(float x) => MathF.Sinh(x);
    public static Float2 Sinh(Float2 x) => new(MathF.Sinh(x.X), MathF.Sinh(x.Y));
    public static Float3 Sinh(Float3 x) => new(MathF.Sinh(x.X), MathF.Sinh(x.Y), MathF.Sinh(x.Z));
    public static Float4 Sinh(Float4 x) => new(MathF.Sinh(x.X), MathF.Sinh(x.Y), MathF.Sinh(x.Z), MathF.Sinh(x.W));

    public static float Tanh(float x) => MathF.Tanh(x);
    public static Float2 Tanh(Float2 x) => new(MathF.Tanh(x.X), MathF.Tanh(x.Y));
    public static Float3 Tanh(Float3 x) => new(MathF.Tanh(x.X), MathF.Tanh(x.Y), MathF.Tanh(x.Z));
    public static Float4 Tanh(Float4 x) => new(MathF.Tanh(x.X), MathF.Tanh(x.Y), MathF.Tanh(x.Z), MathF.Tanh(x.W));

    public static float Exp(float x) => MathF.Exp(x);
    public static Float2 Exp(Float2 x) => new(MathF.Exp(x.X), MathF.Exp(x.Y));
    public static Float3 Exp(Float3 x) => new(MathF.Exp(x.X), MathF.Exp(x.Y), MathF.Exp(x.Z));
    public static Float4 Exp(Float4 x) => new(MathF.Exp(x.X), MathF.Exp(x.Y), MathF.Exp(x.Z), MathF.Exp(x.W));

    public static float Exp2(float x) => MathF.Pow(2f, x);
    public static Float2 Exp2(Float2 x) => new(MathF.Pow(2f, x.X), MathF.Pow(2f, x.Y));
    public static Float3 Exp2(Float3 x) => new(MathF.Pow(2f, x.X), MathF.Pow(2f, x.Y), MathF.Pow(2f, x.Z));
    public static Float4 Exp2(Float4 x) => new(MathF.Pow(2f, x.X), MathF.Pow(2f, x.Y), MathF.Pow(2f, x.Z), MathF.Pow(2f, x.W));

    public static float Log(float x) => MathF.Log(x);
    public static Float2 Log(Float2 x) => new(MathF.Log(x.X), MathF.Log(x.Y));
    public static Float3 Log(Float3 x) => new(MathF.Log(x.X), MathF.Log(x.Y), MathF.Log(x.Z));
    public static Float4 Log(Float4 x) => new(MathF.Log(x.X), MathF.Log(x.Y), MathF.Log(x.Z), MathF.Log(x.W));

    public static float Log2(float x) => MathF.Log2(x);
    public static Float2 Log2(Float2 x) => new(MathF.Log2(x.X), MathF.Log2(x.Y));
    public static Float3 Log2(Float3 x) => new(MathF.Log2(x.X), MathF.Log2(x.Y), MathF.Log2(x.Z));
    public static Float4 Log2(Float4 x) => new(MathF.Log2(x.X), MathF.Log2(x.Y), MathF.Log2(x.Z), MathF.Log2(x.W));

    public static float Log10(float x) => MathF.Log10(x);
    public static Float2 Log10(Float2 x) => new(MathF.Log10(x.X), MathF.Log10(x.Y));
    public static Float3 Log10(Float3 x) => new(MathF.Log10(x.X), MathF.Log10(x.Y), MathF.Log10(x.Z));
    public static Float4 Log10(Float4 x) => new(MathF.Log10(x.X), MathF.Log10(x.Y), MathF.Log10(x.Z), MathF.Log10(x.W));

    public static float Sqrt(float x) => MathF.Sqrt(x);
    public static Float2 Sqrt(Float2 x) => new(MathF.Sqrt(x.X), MathF.Sqrt(x.Y));
    public static Float3 Sqrt(Float3 x) => new(MathF.Sqrt(x.X), MathF.Sqrt(x.Y), MathF.Sqrt(x.Z));
    public static Float4 Sqrt(Float4 x) => new(MathF.Sqrt(x.X), MathF.Sqrt(x.Y), MathF.Sqrt(x.Z), MathF.Sqrt(x.W));

    public static float Rsqrt(float x) => (1f / MathF.Sqrt(x));
    public static Float2 Rsqrt(Float2 x) => new((1f / MathF.Sqrt(x.X)), (1f / MathF.Sqrt(x.Y)));
    public static Float3 Rsqrt(Float3 x) => new((1f / MathF.Sqrt(x.X)), (1f / MathF.Sqrt(x.Y)), (1f / MathF.Sqrt(x.Z)));
    public static Float4 Rsqrt(Float4 x) => new((1f / MathF.Sqrt(x.X)), (1f / MathF.Sqrt(x.Y)), (1f / MathF.Sqrt(x.Z)), (1f / MathF.Sqrt(x.W)));

    public static float Rcp(float x) => (1f / x);
    public static Float2 Rcp(Float2 x) => new((1f / x.X), (1f / x.Y));
    public static Float3 Rcp(Float3 x) => new((1f / x.X), (1f / x.Y), (1f / x.Z));
    public static Float4 Rcp(Float4 x) => new((1f / x.X), (1f / x.Y), (1f / x.Z), (1f / x.W));

    public static float Radians(float x) => (x * (MathF.PI / 180f));
    public static Float2 Radians(Float2 x) => new((x.X * (MathF.PI / 180f)), (x.Y * (MathF.PI / 180f)));
    public static Float3 Radians(Float3 x) => new((x.X * (MathF.PI / 180f)), (x.Y * (MathF.PI / 180f)), (x.Z * (MathF.PI / 180f)));
    public static Float4 Radians(Float4 x) => new((x.X * (MathF.PI / 180f)), (x.Y * (MathF.PI / 180f)), (x.Z * (MathF.PI / 180f)), (x.W * (MathF.PI / 180f)));

    public static float Degrees(float x) => (x * (180f / MathF.PI));
    public static Float2 Degrees(Float2 x) => new((x.X * (180f / MathF.PI)), (x.Y * (180f / MathF.PI)));
    public static Float3 Degrees(Float3 x) => new((x.X * (180f / MathF.PI)), (x.Y * (180f / MathF.PI)), (x.Z * (180f / MathF.PI)));
    public static Float4 Degrees(Float4 x) => new((x.X * (180f / MathF.PI)), (x.Y * (180f / MathF.PI)), (x.Z * (180f / MathF.PI)), (x.W * (180f / MathF.PI)));

    public static int Abs(int x) => Math.Abs(x);
    public static Int2 Abs(Int2 x) => new(Math.Abs(x.X), Math.Abs(x.Y));
    public static Int3 Abs(Int3 x) => new(Math.Abs(x.X), Math.Abs(x.Y), Math.Abs(x.Z));
    public static Int4 Abs(Int4 x) => new(Math.Abs(x.X), Math.Abs(x.Y), Math.Abs(x.Z), Math.Abs(x.W));
    public static int Sign(float x) => Math.Sign(x);
    public static Int2 Sign(Float2 x) => new(Math.Sign(x.X), Math.Sign(x.Y));
    public static Int3 Sign(Float3 x) => new(Math.Sign(x.X), Math.Sign(x.Y), Math.Sign(x.Z));
    public static Int4 Sign(Float4 x) => new(Math.Sign(x.X), Math.Sign(x.Y), Math.Sign(x.Z), Math.Sign(x.W));
    public static int Sign(int x) => Math.Sign(x);
    public static Int2 Sign(Int2 x) => new(Math.Sign(x.X), Math.Sign(x.Y));
    public static Int3 Sign(Int3 x) => new(Math.Sign(x.X), Math.Sign(x.Y), Math.Sign(x.Z));
    public static Int4 Sign(Int4 x) => new(Math.Sign(x.X), Math.Sign(x.Y), Math.Sign(x.Z), Math.Sign(x.W));

    public static float Min(float x, float y) => MathF.Min(x, y);
    public static Float2 Min(Float2 x, Float2 y) => new(MathF.Min(x.X, y.X), MathF.Min(x.Y, y.Y));
    public static Float3 Min(Float3 x, Float3 y) => new(MathF.Min(x.X, y.X), MathF.Min(x.Y, y.Y), MathF.Min(x.Z, y.Z));
    public static Float4 Min(Float4 x, Float4 y) => new(MathF.Min(x.X, y.X), MathF.Min(x.Y, y.Y), MathF.Min(x.Z, y.Z), MathF.Min(x.W, y.W));

    public static float Max(float x, float y) => MathF.Max(x, y);
    public static Float2 Max(Float2 x, Float2 y) => new(MathF.Max(x.X, y.X), MathF.Max(x.Y, y.Y));
    public static Float3 Max(Float3 x, Float3 y) => new(MathF.Max(x.X, y.X), MathF.Max(x.Y, y.Y), MathF.Max(x.Z, y.Z));
    public static Float4 Max(Float4 x, Float4 y) => new(MathF.Max(x.X, y.X), MathF.Max(x.Y, y.Y), MathF.Max(x.Z, y.Z), MathF.Max(x.W, y.W));

    public static float Pow(float x, float y) => MathF.Pow(x, y);
    public static Float2 Pow(Float2 x, Float2 y) => new(MathF.Pow(x.X, y.X), MathF.Pow(x.Y, y.Y));
    public static Float3 Pow(Float3 x, Float3 y) => new(MathF.Pow(x.X, y.X), MathF.Pow(x.Y, y.Y), MathF.Pow(x.Z, y.Z));
    public static Float4 Pow(Float4 x, Float4 y) => new(MathF.Pow(x.X, y.X), MathF.Pow(x.Y, y.Y), MathF.Pow(x.Z, y.Z), MathF.Pow(x.W, y.W));

    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static Float2 Atan2(Float2 y, Float2 x) => new(MathF.Atan2(y.X, x.X), MathF.Atan2(y.Y, x.Y));
    public static Float3 Atan2(Float3 y, Float3 x) => new(MathF.Atan2(y.X, x.X), MathF.Atan2(y.Y, x.Y), MathF.Atan2(y.Z, x.Z));
    public static Float4 Atan2(Float4 y, Float4 x) => new(MathF.Atan2(y.X, x.X), MathF.Atan2(y.Y, x.Y), MathF.Atan2(y.Z, x.Z), MathF.Atan2(y.W, x.W));

    public static float Fmod(float x, float y) => (x % y);
    public static Float2 Fmod(Float2 x, Float2 y) => new((x.X % y.X), (x.Y % y.Y));
    public static Float3 Fmod(Float3 x, Float3 y) => new((x.X % y.X), (x.Y % y.Y), (x.Z % y.Z));
    public static Float4 Fmod(Float4 x, Float4 y) => new((x.X % y.X), (x.Y % y.Y), (x.Z % y.Z), (x.W % y.W));

    public static float Step(float x, float y) => (y >= x ? 1f : 0f);
    public static Float2 Step(Float2 x, Float2 y) => new((y.X >= x.X ? 1f : 0f), (y.Y >= x.Y ? 1f : 0f));
    public static Float3 Step(Float3 x, Float3 y) => new((y.X >= x.X ? 1f : 0f), (y.Y >= x.Y ? 1f : 0f), (y.Z >= x.Z ? 1f : 0f));
    public static Float4 Step(Float4 x, Float4 y) => new((y.X >= x.X ? 1f : 0f), (y.Y >= x.Y ? 1f : 0f), (y.Z >= x.Z ? 1f : 0f), (y.W >= x.W ? 1f : 0f));

    public static float Ldexp(float x, float y) => (x * MathF.Pow(2f, y));
    public static Float2 Ldexp(Float2 x, Float2 y) => new((x.X * MathF.Pow(2f, y.X)), (x.Y * MathF.Pow(2f, y.Y)));
    public static Float3 Ldexp(Float3 x, Float3 y) => new((x.X * MathF.Pow(2f, y.X)), (x.Y * MathF.Pow(2f, y.Y)), (x.Z * MathF.Pow(2f, y.Z)));
    public static Float4 Ldexp(Float4 x, Float4 y) => new((x.X * MathF.Pow(2f, y.X)), (x.Y * MathF.Pow(2f, y.Y)), (x.Z * MathF.Pow(2f, y.Z)), (x.W * MathF.Pow(2f, y.W)));

    public static int Min(int x, int y) => Math.Min(x, y);
    public static int Max(int x, int y) => Math.Max(x, y);
    public static int Clamp(int x, int min, int max) => Math.Min(Math.Max(x, min), max);
    public static Int2 Min(Int2 x, Int2 y) => new(Math.Min(x.X, y.X), Math.Min(x.Y, y.Y));
    public static Int2 Max(Int2 x, Int2 y) => new(Math.Max(x.X, y.X), Math.Max(x.Y, y.Y));
    public static Int2 Clamp(Int2 x, Int2 min, Int2 max) => new(Math.Min(Math.Max(x.X, min.X), max.X), Math.Min(Math.Max(x.Y, min.Y), max.Y));
    public static Int3 Min(Int3 x, Int3 y) => new(Math.Min(x.X, y.X), Math.Min(x.Y, y.Y), Math.Min(x.Z, y.Z));
    public static Int3 Max(Int3 x, Int3 y) => new(Math.Max(x.X, y.X), Math.Max(x.Y, y.Y), Math.Max(x.Z, y.Z));
    public static Int3 Clamp(Int3 x, Int3 min, Int3 max) => new(Math.Min(Math.Max(x.X, min.X), max.X), Math.Min(Math.Max(x.Y, min.Y), max.Y), Math.Min(Math.Max(x.Z, min.Z), max.Z));
    public static Int4 Min(Int4 x, Int4 y) => new(Math.Min(x.X, y.X), Math.Min(x.Y, y.Y), Math.Min(x.Z, y.Z), Math.Min(x.W, y.W));
    public static Int4 Max(Int4 x, Int4 y) => new(Math.Max(x.X, y.X), Math.Max(x.Y, y.Y), Math.Max(x.Z, y.Z), Math.Max(x.W, y.W));
    public static Int4 Clamp(Int4 x, Int4 min, Int4 max) => new(Math.Min(Math.Max(x.X, min.X), max.X), Math.Min(Math.Max(x.Y, min.Y), max.Y), Math.Min(Math.Max(x.Z, min.Z), max.Z), Math.Min(Math.Max(x.W, min.W), max.W));
    public static uint Min(uint x, uint y) => Math.Min(x, y);
    public static uint Max(uint x, uint y) => Math.Max(x, y);
    public static uint Clamp(uint x, uint min, uint max) => Math.Min(Math.Max(x, min), max);
    public static UInt2 Min(UInt2 x, UInt2 y) => new(Math.Min(x.X, y.X), Math.Min(x.Y, y.Y));
    public static UInt2 Max(UInt2 x, UInt2 y) => new(Math.Max(x.X, y.X), Math.Max(x.Y, y.Y));
    public static UInt2 Clamp(UInt2 x, UInt2 min, UInt2 max) => new(Math.Min(Math.Max(x.X, min.X), max.X), Math.Min(Math.Max(x.Y, min.Y), max.Y));
    public static UInt3 Min(UInt3 x, UInt3 y) => new(Math.Min(x.X, y.X), Math.Min(x.Y, y.Y), Math.Min(x.Z, y.Z));
    public static UInt3 Max(UInt3 x, UInt3 y) => new(Math.Max(x.X, y.X), Math.Max(x.Y, y.Y), Math.Max(x.Z, y.Z));
    public static UInt3 Clamp(UInt3 x, UInt3 min, UInt3 max) => new(Math.Min(Math.Max(x.X, min.X), max.X), Math.Min(Math.Max(x.Y, min.Y), max.Y), Math.Min(Math.Max(x.Z, min.Z), max.Z));
    public static UInt4 Min(UInt4 x, UInt4 y) => new(Math.Min(x.X, y.X), Math.Min(x.Y, y.Y), Math.Min(x.Z, y.Z), Math.Min(x.W, y.W));
    public static UInt4 Max(UInt4 x, UInt4 y) => new(Math.Max(x.X, y.X), Math.Max(x.Y, y.Y), Math.Max(x.Z, y.Z), Math.Max(x.W, y.W));
    public static UInt4 Clamp(UInt4 x, UInt4 min, UInt4 max) => new(Math.Min(Math.Max(x.X, min.X), max.X), Math.Min(Math.Max(x.Y, min.Y), max.Y), Math.Min(Math.Max(x.Z, min.Z), max.Z), Math.Min(Math.Max(x.W, min.W), max.W));

    public static float Lerp(float x, float y, float s) => (x + s * (y - x));
    public static float Clamp(float x, float min, float max) => MathF.Min(MathF.Max(x, min), max);
    public static float Mad(float m, float a, float b) => (m * a + b);
    public static float SmoothStep(float min, float max, float x) => SmoothStep1(min, max, x);
    public static float BoolToFloat(Bool x) => (x ? 1f : 0f);
    public static float AsFloat(int x) => BitConverter.Int32BitsToSingle(x);
    public static float AsFloat(uint x) => BitConverter.UInt32BitsToSingle(x);
    public static int AsInt(float x) => BitConverter.SingleToInt32Bits(x);
    public static int AsInt(uint x) => unchecked((int)x);
    public static uint AsUInt(float x) => BitConverter.SingleToUInt32Bits(x);
    public static uint AsUInt(int x) => unchecked((uint)x);
    public static float Float16ToFloat32(uint x) => (float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x));
    public static float Frexp(float x, out float exp) { Unsafe.SkipInit(out exp); return Frexp1(x, out exp); }
    public static float Modf(float x, out float ip) { ip = Trunc(x); return x - ip; }
    public static void SinCos(float x, out float s, out float c) { s = Sin(x); c = Cos(x); }

    public static Float2 Lerp(Float2 x, Float2 y, Float2 s) => new((x.X + s.X * (y.X - x.X)), (x.Y + s.Y * (y.Y - x.Y)));
    public static Float2 Clamp(Float2 x, Float2 min, Float2 max) => new(MathF.Min(MathF.Max(x.X, min.X), max.X), MathF.Min(MathF.Max(x.Y, min.Y), max.Y));
    public static Float2 Mad(Float2 m, Float2 a, Float2 b) => new((m.X * a.X + b.X), (m.Y * a.Y + b.Y));
    public static Float2 SmoothStep(Float2 min, Float2 max, Float2 x) => new(SmoothStep1(min.X, max.X, x.X), SmoothStep1(min.Y, max.Y, x.Y));
    public static Float2 BoolToFloat(Bool2 x) => new((x.X ? 1f : 0f), (x.Y ? 1f : 0f));
    public static Float2 AsFloat(Int2 x) => new(BitConverter.Int32BitsToSingle(x.X), BitConverter.Int32BitsToSingle(x.Y));
    public static Float2 AsFloat(UInt2 x) => new(BitConverter.UInt32BitsToSingle(x.X), BitConverter.UInt32BitsToSingle(x.Y));
    public static Int2 AsInt(Float2 x) => new(BitConverter.SingleToInt32Bits(x.X), BitConverter.SingleToInt32Bits(x.Y));
    public static Int2 AsInt(UInt2 x) => new(unchecked((int)x.X), unchecked((int)x.Y));
    public static UInt2 AsUInt(Float2 x) => new(BitConverter.SingleToUInt32Bits(x.X), BitConverter.SingleToUInt32Bits(x.Y));
    public static UInt2 AsUInt(Int2 x) => new(unchecked((uint)x.X), unchecked((uint)x.Y));
    public static Float2 Float16ToFloat32(UInt2 x) => new((float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x.X)), (float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x.Y)));
    public static Float2 Frexp(Float2 x, out Float2 exp) { Unsafe.SkipInit(out exp); float mX = Frexp1(x.X, out exp.X); float mY = Frexp1(x.Y, out exp.Y); return new(mX, mY); }
    public static Float2 Modf(Float2 x, out Float2 ip) { ip = Trunc(x); return x - ip; }
    public static void SinCos(Float2 x, out Float2 s, out Float2 c) { s = Sin(x); c = Cos(x); }
    public static float Dot(Float2 x, Float2 y) => x.X * y.X + x.Y * y.Y;
    public static float Length(Float2 x) => MathF.Sqrt(Dot(x, x));
    public static float Distance(Float2 x, Float2 y) => Length(y - x);
    public static Float2 Normalize(Float2 x) => x / Length(x);
    public static Float2 Reflect(Float2 i, Float2 n) => i - 2f * Dot(n, i) * n;
    public static Float2 FaceForward(Float2 n, Float2 i, Float2 ng) => Dot(i, ng) < 0f ? n : -n;
    public static Float2 Lerp(Float2 x, Float2 y, float s) => x + s * (y - x);
    public static bool All(Bool2 x) => x.X && x.Y;
    public static bool All(Float2 x) => x.X != 0f && x.Y != 0f;

    public static Float3 Lerp(Float3 x, Float3 y, Float3 s) => new((x.X + s.X * (y.X - x.X)), (x.Y + s.Y * (y.Y - x.Y)), (x.Z + s.Z * (y.Z - x.Z)));
    public static Float3 Clamp(Float3 x, Float3 min, Float3 max) => new(MathF.Min(MathF.Max(x.X, min.X), max.X), MathF.Min(MathF.Max(x.Y, min.Y), max.Y), MathF.Min(MathF.Max(x.Z, min.Z), max.Z));
    public static Float3 Mad(Float3 m, Float3 a, Float3 b) => new((m.X * a.X + b.X), (m.Y * a.Y + b.Y), (m.Z * a.Z + b.Z));
    public static Float3 SmoothStep(Float3 min, Float3 max, Float3 x) => new(SmoothStep1(min.X, max.X, x.X), SmoothStep1(min.Y, max.Y, x.Y), SmoothStep1(min.Z, max.Z, x.Z));
    public static Float3 BoolToFloat(Bool3 x) => new((x.X ? 1f : 0f), (x.Y ? 1f : 0f), (x.Z ? 1f : 0f));
    public static Float3 AsFloat(Int3 x) => new(BitConverter.Int32BitsToSingle(x.X), BitConverter.Int32BitsToSingle(x.Y), BitConverter.Int32BitsToSingle(x.Z));
    public static Float3 AsFloat(UInt3 x) => new(BitConverter.UInt32BitsToSingle(x.X), BitConverter.UInt32BitsToSingle(x.Y), BitConverter.UInt32BitsToSingle(x.Z));
    public static Int3 AsInt(Float3 x) => new(BitConverter.SingleToInt32Bits(x.X), BitConverter.SingleToInt32Bits(x.Y), BitConverter.SingleToInt32Bits(x.Z));
    public static Int3 AsInt(UInt3 x) => new(unchecked((int)x.X), unchecked((int)x.Y), unchecked((int)x.Z));
    public static UInt3 AsUInt(Float3 x) => new(BitConverter.SingleToUInt32Bits(x.X), BitConverter.SingleToUInt32Bits(x.Y), BitConverter.SingleToUInt32Bits(x.Z));
    public static UInt3 AsUInt(Int3 x) => new(unchecked((uint)x.X), unchecked((uint)x.Y), unchecked((uint)x.Z));
    public static Float3 Float16ToFloat32(UInt3 x) => new((float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x.X)), (float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x.Y)), (float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x.Z)));
    public static Float3 Frexp(Float3 x, out Float3 exp) { Unsafe.SkipInit(out exp); float mX = Frexp1(x.X, out exp.X); float mY = Frexp1(x.Y, out exp.Y); float mZ = Frexp1(x.Z, out exp.Z); return new(mX, mY, mZ); }
    public static Float3 Modf(Float3 x, out Float3 ip) { ip = Trunc(x); return x - ip; }
    public static void SinCos(Float3 x, out Float3 s, out Float3 c) { s = Sin(x); c = Cos(x); }
    public static float Dot(Float3 x, Float3 y) => x.X * y.X + x.Y * y.Y + x.Z * y.Z;
    public static float Length(Float3 x) => MathF.Sqrt(Dot(x, x));
    public static float Distance(Float3 x, Float3 y) => Length(y - x);
    public static Float3 Normalize(Float3 x) => x / Length(x);
    public static Float3 Reflect(Float3 i, Float3 n) => i - 2f * Dot(n, i) * n;
    public static Float3 FaceForward(Float3 n, Float3 i, Float3 ng) => Dot(i, ng) < 0f ? n : -n;
    public static Float3 Lerp(Float3 x, Float3 y, float s) => x + s * (y - x);
    public static bool All(Bool3 x) => x.X && x.Y && x.Z;
    public static bool All(Float3 x) => x.X != 0f && x.Y != 0f && x.Z != 0f;

    public static Float4 Lerp(Float4 x, Float4 y, Float4 s) => new((x.X + s.X * (y.X - x.X)), (x.Y + s.Y * (y.Y - x.Y)), (x.Z + s.Z * (y.Z - x.Z)), (x.W + s.W * (y.W - x.W)));
    public static Float4 Clamp(Float4 x, Float4 min, Float4 max) => new(MathF.Min(MathF.Max(x.X, min.X), max.X), MathF.Min(MathF.Max(x.Y, min.Y), max.Y), MathF.Min(MathF.Max(x.Z, min.Z), max.Z), MathF.Min(MathF.Max(x.W, min.W), max.W));
    public static Float4 Mad(Float4 m, Float4 a, Float4 b) => new((m.X * a.X + b.X), (m.Y * a.Y + b.Y), (m.Z * a.Z + b.Z), (m.W * a.W + b.W));
    public static Float4 SmoothStep(Float4 min, Float4 max, Float4 x) => new(SmoothStep1(min.X, max.X, x.X), SmoothStep1(min.Y, max.Y, x.Y), SmoothStep1(min.Z, max.Z, x.Z), SmoothStep1(min.W, max.W, x.W));
    public static Float4 BoolToFloat(Bool4 x) => new((x.X ? 1f : 0f), (x.Y ? 1f : 0f), (x.Z ? 1f : 0f), (x.W ? 1f : 0f));
    public static Float4 AsFloat(Int4 x) => new(BitConverter.Int32BitsToSingle(x.X), BitConverter.Int32BitsToSingle(x.Y), BitConverter.Int32BitsToSingle(x.Z), BitConverter.Int32BitsToSingle(x.W));
    public static Float4 AsFloat(UInt4 x) => new(BitConverter.UInt32BitsToSingle(x.X), BitConverter.UInt32BitsToSingle(x.Y), BitConverter.UInt32BitsToSingle(x.Z), BitConverter.UInt32BitsToSingle(x.W));
    public static Int4 AsInt(Float4 x) => new(BitConverter.SingleToInt32Bits(x.X), BitConverter.SingleToInt32Bits(x.Y), BitConverter.SingleToInt32Bits(x.Z), BitConverter.SingleToInt32Bits(x.W));
    public static Int4 AsInt(UInt4 x) => new(unchecked((int)x.X), unchecked((int)x.Y), unchecked((int)x.Z), unchecked((int)x.W));
    public static UInt4 AsUInt(Float4 x) => new(BitConverter.SingleToUInt32Bits(x.X), BitConverter.SingleToUInt32Bits(x.Y), BitConverter.SingleToUInt32Bits(x.Z), BitConverter.SingleToUInt32Bits(x.W));
    public static UInt4 AsUInt(Int4 x) => new(unchecked((uint)x.X), unchecked((uint)x.Y), unchecked((uint)x.Z), unchecked((uint)x.W));
    public static Float4 Float16ToFloat32(UInt4 x) => new((float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x.X)), (float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x.Y)), (float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x.Z)), (float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x.W)));
    public static Float4 Frexp(Float4 x, out Float4 exp) { Unsafe.SkipInit(out exp); float mX = Frexp1(x.X, out exp.X); float mY = Frexp1(x.Y, out exp.Y); float mZ = Frexp1(x.Z, out exp.Z); float mW = Frexp1(x.W, out exp.W); return new(mX, mY, mZ, mW); }
    public static Float4 Modf(Float4 x, out Float4 ip) { ip = Trunc(x); return x - ip; }
    public static void SinCos(Float4 x, out Float4 s, out Float4 c) { s = Sin(x); c = Cos(x); }
    public static float Dot(Float4 x, Float4 y) => x.X * y.X + x.Y * y.Y + x.Z * y.Z + x.W * y.W;
    public static float Length(Float4 x) => MathF.Sqrt(Dot(x, x));
    public static float Distance(Float4 x, Float4 y) => Length(y - x);
    public static Float4 Normalize(Float4 x) => x / Length(x);
    public static Float4 Reflect(Float4 i, Float4 n) => i - 2f * Dot(n, i) * n;
    public static Float4 FaceForward(Float4 n, Float4 i, Float4 ng) => Dot(i, ng) < 0f ? n : -n;
    public static Float4 Lerp(Float4 x, Float4 y, float s) => x + s * (y - x);
    public static bool All(Bool4 x) => x.X && x.Y && x.Z && x.W;
    public static bool All(Float4 x) => x.X != 0f && x.Y != 0f && x.Z != 0f && x.W != 0f;

    public static Float3 Cross(Float3 x, Float3 y) => new(x.Y * y.Z - x.Z * y.Y, x.Z * y.X - x.X * y.Z, x.X * y.Y - x.Y * y.X);

    private static float SmoothStep1(float min, float max, float x)
    {
        float t = Math.Clamp((x - min) / (max - min), 0f, 1f);
        return t * t * (3f - 2f * t);
    }

    // The mantissa in [0.5, 1) and the exponent, with x = mantissa * 2^exponent (0 gives 0 and 0).
    private static float Frexp1(float x, out float exp)
    {
        if (x == 0f || !float.IsFinite(x))
        {
            exp = 0f;
            return x;
        }
        int e = MathF.ILogB(x) + 1;
        exp = e;
        return MathF.ScaleB(x, -e);
    }

}