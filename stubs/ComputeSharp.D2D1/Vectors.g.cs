// Stand-in for the HLSL vector types of ComputeSharp (see the project file): plain structs that
// do their arithmetic on the CPU, component by component, as HLSL does on the GPU.
// Made by gen/vectors.py; gen/swizzles.json lists the swizzles the program uses.
using System.Runtime.InteropServices;

namespace ComputeSharp;

[StructLayout(LayoutKind.Sequential)]
public partial struct Float2
{
    public float X;
    public float Y;

    public Float2(float x, float y)
    {
        X = x;
        Y = y;
    }


    public float this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }

    public static Float2 Zero => default;
    public static Float2 One => new(1f, 1f);

    public readonly Float2 XX => new(X, X);
    public readonly Float4 XXXX => new(X, X, X, X);
    public Float2 XY { readonly get => new(X, Y); set { X = value.X; Y = value.Y; } }
    public readonly Float4 XYXY => new(X, Y, X, Y);
    public readonly Float4 XYYX => new(X, Y, Y, X);
    public readonly Float4 XYYY => new(X, Y, Y, Y);
    public Float2 YX { readonly get => new(Y, X); set { Y = value.X; X = value.Y; } }
    public readonly Float4 YXXX => new(Y, X, X, X);
    public readonly Float4 YXYY => new(Y, X, Y, Y);
    public readonly Float2 YY => new(Y, Y);
    public readonly Float4 YYXX => new(Y, Y, X, X);
    public readonly Float4 YYYX => new(Y, Y, Y, X);
    public readonly Float4 YYYY => new(Y, Y, Y, Y);

    public static Float2 operator +(Float2 a, Float2 b) => new(a.X + b.X, a.Y + b.Y);
    public static Float2 operator +(Float2 a, float b) => new(a.X + b, a.Y + b);
    public static Float2 operator +(float a, Float2 b) => new(a + b.X, a + b.Y);
    public static Float2 operator -(Float2 a, Float2 b) => new(a.X - b.X, a.Y - b.Y);
    public static Float2 operator -(Float2 a, float b) => new(a.X - b, a.Y - b);
    public static Float2 operator -(float a, Float2 b) => new(a - b.X, a - b.Y);
    public static Float2 operator *(Float2 a, Float2 b) => new(a.X * b.X, a.Y * b.Y);
    public static Float2 operator *(Float2 a, float b) => new(a.X * b, a.Y * b);
    public static Float2 operator *(float a, Float2 b) => new(a * b.X, a * b.Y);
    public static Float2 operator /(Float2 a, Float2 b) => new(a.X / b.X, a.Y / b.Y);
    public static Float2 operator /(Float2 a, float b) => new(a.X / b, a.Y / b);
    public static Float2 operator /(float a, Float2 b) => new(a / b.X, a / b.Y);
    public static Float2 operator %(Float2 a, Float2 b) => new(a.X % b.X, a.Y % b.Y);
    public static Float2 operator %(Float2 a, float b) => new(a.X % b, a.Y % b);
    public static Float2 operator %(float a, Float2 b) => new(a % b.X, a % b.Y);
    public static Float2 operator -(Float2 a) => new(-a.X, -a.Y);
    public static Float2 operator +(Float2 a) => a;
    public static Bool2 operator <(Float2 a, Float2 b) => new(a.X < b.X, a.Y < b.Y);
    public static Bool2 operator <(Float2 a, float b) => new(a.X < b, a.Y < b);
    public static Bool2 operator >(Float2 a, Float2 b) => new(a.X > b.X, a.Y > b.Y);
    public static Bool2 operator >(Float2 a, float b) => new(a.X > b, a.Y > b);
    public static Bool2 operator <=(Float2 a, Float2 b) => new(a.X <= b.X, a.Y <= b.Y);
    public static Bool2 operator <=(Float2 a, float b) => new(a.X <= b, a.Y <= b);
    public static Bool2 operator >=(Float2 a, Float2 b) => new(a.X >= b.X, a.Y >= b.Y);
    public static Bool2 operator >=(Float2 a, float b) => new(a.X >= b, a.Y >= b);
    public static Bool2 operator ==(Float2 a, Float2 b) => new(a.X == b.X, a.Y == b.Y);
    public static Bool2 operator ==(Float2 a, float b) => new(a.X == b, a.Y == b);
    public static Bool2 operator !=(Float2 a, Float2 b) => new(a.X != b.X, a.Y != b.Y);
    public static Bool2 operator !=(Float2 a, float b) => new(a.X != b, a.Y != b);
    public static explicit operator Int2(Float2 a) => new((int)a.X, (int)a.Y);
    public static explicit operator UInt2(Float2 a) => new((uint)a.X, (uint)a.Y);
    public static explicit operator Bool2(Float2 a) => new(a.X != 0, a.Y != 0);
    public static implicit operator Float2(float a) => new(a, a);
    public override readonly bool Equals(object? obj) => obj is Float2 other && X == other.X && Y == other.Y;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y);
    public override readonly string ToString() => $"<{X}, {Y}>";
}

[StructLayout(LayoutKind.Sequential)]
public partial struct Float3
{
    public float X;
    public float Y;
    public float Z;

    public Float3(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public Float3(Float2 xy, float z) : this(xy.X, xy.Y, z) { }
    public Float3(float x, Float2 yz) : this(x, yz.X, yz.Y) { }

    public float this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, 2 => Z, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; case 2: Z = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }

    public static Float3 Zero => default;
    public static Float3 One => new(1f, 1f, 1f);

    public float R { readonly get => X; set => X = value; }
    public float G { readonly get => Y; set => Y = value; }
    public float B { readonly get => Z; set => Z = value; }
    public Float3 RGB { readonly get => new(X, Y, Z); set { X = value.X; Y = value.Y; Z = value.Z; } }
    public readonly Float2 XX => new(X, X);
    public readonly Float4 XXXX => new(X, X, X, X);
    public readonly Float4 XXYZ => new(X, X, Y, Z);
    public readonly Float4 XXZX => new(X, X, Z, X);
    public readonly Float4 XXZY => new(X, X, Z, Y);
    public readonly Float4 XXZZ => new(X, X, Z, Z);
    public Float2 XY { readonly get => new(X, Y); set { X = value.X; Y = value.Y; } }
    public readonly Float4 XYXY => new(X, Y, X, Y);
    public readonly Float4 XYXZ => new(X, Y, X, Z);
    public readonly Float4 XYYX => new(X, Y, Y, X);
    public readonly Float4 XYYY => new(X, Y, Y, Y);
    public Float3 XYZ { readonly get => new(X, Y, Z); set { X = value.X; Y = value.Y; Z = value.Z; } }
    public readonly Float4 XYZX => new(X, Y, Z, X);
    public readonly Float4 XYZZ => new(X, Y, Z, Z);
    public readonly Float4 XZXY => new(X, Z, X, Y);
    public readonly Float4 XZYZ => new(X, Z, Y, Z);
    public readonly Float4 XZZZ => new(X, Z, Z, Z);
    public Float2 YX { readonly get => new(Y, X); set { Y = value.X; X = value.Y; } }
    public readonly Float4 YXXX => new(Y, X, X, X);
    public readonly Float4 YXYY => new(Y, X, Y, Y);
    public readonly Float4 YXYZ => new(Y, X, Y, Z);
    public readonly Float4 YXZX => new(Y, X, Z, X);
    public readonly Float4 YXZY => new(Y, X, Z, Y);
    public readonly Float2 YY => new(Y, Y);
    public readonly Float4 YYXX => new(Y, Y, X, X);
    public readonly Float4 YYXZ => new(Y, Y, X, Z);
    public readonly Float4 YYYX => new(Y, Y, Y, X);
    public readonly Float4 YYYY => new(Y, Y, Y, Y);
    public readonly Float4 YYYZ => new(Y, Y, Y, Z);
    public readonly Float4 YYZX => new(Y, Y, Z, X);
    public readonly Float4 YYZZ => new(Y, Y, Z, Z);
    public readonly Float4 YZXX => new(Y, Z, X, X);
    public readonly Float4 YZXY => new(Y, Z, X, Y);
    public readonly Float4 YZYX => new(Y, Z, Y, X);
    public readonly Float4 YZYZ => new(Y, Z, Y, Z);
    public readonly Float4 YZZY => new(Y, Z, Z, Y);
    public readonly Float4 YZZZ => new(Y, Z, Z, Z);
    public readonly Float4 ZXXX => new(Z, X, X, X);
    public readonly Float4 ZXXY => new(Z, X, X, Y);
    public readonly Float4 ZXYX => new(Z, X, Y, X);
    public readonly Float4 ZXYY => new(Z, X, Y, Y);
    public readonly Float4 ZXZX => new(Z, X, Z, X);
    public readonly Float4 ZXZY => new(Z, X, Z, Y);
    public readonly Float4 ZXZZ => new(Z, X, Z, Z);
    public readonly Float4 ZYXX => new(Z, Y, X, X);
    public readonly Float4 ZYXY => new(Z, Y, X, Y);
    public readonly Float4 ZYXZ => new(Z, Y, X, Z);
    public readonly Float4 ZYYY => new(Z, Y, Y, Y);
    public readonly Float4 ZYYZ => new(Z, Y, Y, Z);
    public readonly Float4 ZYZZ => new(Z, Y, Z, Z);
    public readonly Float4 ZZXX => new(Z, Z, X, X);
    public readonly Float4 ZZXY => new(Z, Z, X, Y);
    public readonly Float4 ZZYX => new(Z, Z, Y, X);
    public readonly Float4 ZZYZ => new(Z, Z, Y, Z);
    public readonly Float4 ZZZX => new(Z, Z, Z, X);
    public readonly Float4 ZZZY => new(Z, Z, Z, Y);

    public static Float3 operator +(Float3 a, Float3 b) => new(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    public static Float3 operator +(Float3 a, float b) => new(a.X + b, a.Y + b, a.Z + b);
    public static Float3 operator +(float a, Float3 b) => new(a + b.X, a + b.Y, a + b.Z);
    public static Float3 operator -(Float3 a, Float3 b) => new(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static Float3 operator -(Float3 a, float b) => new(a.X - b, a.Y - b, a.Z - b);
    public static Float3 operator -(float a, Float3 b) => new(a - b.X, a - b.Y, a - b.Z);
    public static Float3 operator *(Float3 a, Float3 b) => new(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
    public static Float3 operator *(Float3 a, float b) => new(a.X * b, a.Y * b, a.Z * b);
    public static Float3 operator *(float a, Float3 b) => new(a * b.X, a * b.Y, a * b.Z);
    public static Float3 operator /(Float3 a, Float3 b) => new(a.X / b.X, a.Y / b.Y, a.Z / b.Z);
    public static Float3 operator /(Float3 a, float b) => new(a.X / b, a.Y / b, a.Z / b);
    public static Float3 operator /(float a, Float3 b) => new(a / b.X, a / b.Y, a / b.Z);
    public static Float3 operator %(Float3 a, Float3 b) => new(a.X % b.X, a.Y % b.Y, a.Z % b.Z);
    public static Float3 operator %(Float3 a, float b) => new(a.X % b, a.Y % b, a.Z % b);
    public static Float3 operator %(float a, Float3 b) => new(a % b.X, a % b.Y, a % b.Z);
    public static Float3 operator -(Float3 a) => new(-a.X, -a.Y, -a.Z);
    public static Float3 operator +(Float3 a) => a;
    public static Bool3 operator <(Float3 a, Float3 b) => new(a.X < b.X, a.Y < b.Y, a.Z < b.Z);
    public static Bool3 operator <(Float3 a, float b) => new(a.X < b, a.Y < b, a.Z < b);
    public static Bool3 operator >(Float3 a, Float3 b) => new(a.X > b.X, a.Y > b.Y, a.Z > b.Z);
    public static Bool3 operator >(Float3 a, float b) => new(a.X > b, a.Y > b, a.Z > b);
    public static Bool3 operator <=(Float3 a, Float3 b) => new(a.X <= b.X, a.Y <= b.Y, a.Z <= b.Z);
    public static Bool3 operator <=(Float3 a, float b) => new(a.X <= b, a.Y <= b, a.Z <= b);
    public static Bool3 operator >=(Float3 a, Float3 b) => new(a.X >= b.X, a.Y >= b.Y, a.Z >= b.Z);
    public static Bool3 operator >=(Float3 a, float b) => new(a.X >= b, a.Y >= b, a.Z >= b);
    public static Bool3 operator ==(Float3 a, Float3 b) => new(a.X == b.X, a.Y == b.Y, a.Z == b.Z);
    public static Bool3 operator ==(Float3 a, float b) => new(a.X == b, a.Y == b, a.Z == b);
    public static Bool3 operator !=(Float3 a, Float3 b) => new(a.X != b.X, a.Y != b.Y, a.Z != b.Z);
    public static Bool3 operator !=(Float3 a, float b) => new(a.X != b, a.Y != b, a.Z != b);
    public static explicit operator Int3(Float3 a) => new((int)a.X, (int)a.Y, (int)a.Z);
    public static explicit operator UInt3(Float3 a) => new((uint)a.X, (uint)a.Y, (uint)a.Z);
    public static explicit operator Bool3(Float3 a) => new(a.X != 0, a.Y != 0, a.Z != 0);
    public static implicit operator Float3(float a) => new(a, a, a);
    public override readonly bool Equals(object? obj) => obj is Float3 other && X == other.X && Y == other.Y && Z == other.Z;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y, Z);
    public override readonly string ToString() => $"<{X}, {Y}, {Z}>";
}

[StructLayout(LayoutKind.Sequential)]
public partial struct Float4
{
    public float X;
    public float Y;
    public float Z;
    public float W;

    public Float4(float x, float y, float z, float w)
    {
        X = x;
        Y = y;
        Z = z;
        W = w;
    }

    public Float4(float xyzw) : this(xyzw, xyzw, xyzw, xyzw) { }
    public Float4(Float3 xyz, float w) : this(xyz.X, xyz.Y, xyz.Z, w) { }
    public Float4(float x, Float3 yzw) : this(x, yzw.X, yzw.Y, yzw.Z) { }
    public Float4(Float2 xy, Float2 zw) : this(xy.X, xy.Y, zw.X, zw.Y) { }
    public Float4(Float2 xy, float z, float w) : this(xy.X, xy.Y, z, w) { }
    public Float4(float x, float y, Float2 zw) : this(x, y, zw.X, zw.Y) { }

    public float this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, 2 => Z, 3 => W, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; case 2: Z = value; break; case 3: W = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }

    public static Float4 Zero => default;
    public static Float4 One => new(1f, 1f, 1f, 1f);

    public float R { readonly get => X; set => X = value; }
    public float G { readonly get => Y; set => Y = value; }
    public float B { readonly get => Z; set => Z = value; }
    public float A { readonly get => W; set => W = value; }
    public readonly Float4 AAAA => new(W, W, W, W);
    public Float3 RGB { readonly get => new(X, Y, Z); set { X = value.X; Y = value.Y; Z = value.Z; } }
    public readonly Float4 WWWX => new(W, W, W, X);
    public readonly Float4 WWWZ => new(W, W, W, Z);
    public readonly Float4 WWXW => new(W, W, X, W);
    public readonly Float4 WWXX => new(W, W, X, X);
    public readonly Float4 WWXY => new(W, W, X, Y);
    public readonly Float4 WWXZ => new(W, W, X, Z);
    public readonly Float4 WWYX => new(W, W, Y, X);
    public readonly Float4 WWYY => new(W, W, Y, Y);
    public readonly Float4 WWYZ => new(W, W, Y, Z);
    public readonly Float4 WWZW => new(W, W, Z, W);
    public readonly Float4 WWZY => new(W, W, Z, Y);
    public readonly Float4 WWZZ => new(W, W, Z, Z);
    public readonly Float4 WXWW => new(W, X, W, W);
    public readonly Float4 WXWY => new(W, X, W, Y);
    public readonly Float4 WXWZ => new(W, X, W, Z);
    public readonly Float4 WXXW => new(W, X, X, W);
    public readonly Float4 WXXY => new(W, X, X, Y);
    public readonly Float4 WXYW => new(W, X, Y, W);
    public readonly Float4 WXYX => new(W, X, Y, X);
    public readonly Float4 WXYY => new(W, X, Y, Y);
    public readonly Float4 WXZW => new(W, X, Z, W);
    public readonly Float4 WXZX => new(W, X, Z, X);
    public readonly Float4 WXZZ => new(W, X, Z, Z);
    public readonly Float4 WYWW => new(W, Y, W, W);
    public readonly Float4 WYWX => new(W, Y, W, X);
    public readonly Float4 WYWY => new(W, Y, W, Y);
    public readonly Float4 WYWZ => new(W, Y, W, Z);
    public readonly Float4 WYXW => new(W, Y, X, W);
    public readonly Float4 WYXY => new(W, Y, X, Y);
    public readonly Float4 WYYW => new(W, Y, Y, W);
    public readonly Float4 WYYY => new(W, Y, Y, Y);
    public readonly Float4 WYYZ => new(W, Y, Y, Z);
    public readonly Float4 WYZW => new(W, Y, Z, W);
    public readonly Float4 WYZZ => new(W, Y, Z, Z);
    public readonly Float4 WZWW => new(W, Z, W, W);
    public readonly Float4 WZWX => new(W, Z, W, X);
    public readonly Float4 WZWY => new(W, Z, W, Y);
    public readonly Float4 WZXX => new(W, Z, X, X);
    public Float4 WZXY { readonly get => new(W, Z, X, Y); set { W = value.X; Z = value.Y; X = value.Z; Y = value.W; } }
    public Float4 WZYX { readonly get => new(W, Z, Y, X); set { W = value.X; Z = value.Y; Y = value.Z; X = value.W; } }
    public readonly Float4 WZYZ => new(W, Z, Y, Z);
    public readonly Float4 WZZX => new(W, Z, Z, X);
    public readonly Float4 WZZY => new(W, Z, Z, Y);
    public readonly Float4 XWWW => new(X, W, W, W);
    public readonly Float4 XWWY => new(X, W, W, Y);
    public readonly Float4 XWXX => new(X, W, X, X);
    public readonly Float4 XWXY => new(X, W, X, Y);
    public readonly Float4 XWYX => new(X, W, Y, X);
    public Float4 XWYZ { readonly get => new(X, W, Y, Z); set { X = value.X; W = value.Y; Y = value.Z; Z = value.W; } }
    public readonly Float4 XWZX => new(X, W, Z, X);
    public Float4 XWZY { readonly get => new(X, W, Z, Y); set { X = value.X; W = value.Y; Z = value.Z; Y = value.W; } }
    public readonly Float2 XX => new(X, X);
    public readonly Float4 XXWW => new(X, X, W, W);
    public readonly Float4 XXWY => new(X, X, W, Y);
    public readonly Float4 XXWZ => new(X, X, W, Z);
    public readonly Float4 XXXW => new(X, X, X, W);
    public readonly Float4 XXXX => new(X, X, X, X);
    public readonly Float4 XXYW => new(X, X, Y, W);
    public readonly Float4 XXYZ => new(X, X, Y, Z);
    public readonly Float4 XXZX => new(X, X, Z, X);
    public readonly Float4 XXZY => new(X, X, Z, Y);
    public readonly Float4 XXZZ => new(X, X, Z, Z);
    public Float2 XY { readonly get => new(X, Y); set { X = value.X; Y = value.Y; } }
    public readonly Float4 XYWW => new(X, Y, W, W);
    public readonly Float4 XYWY => new(X, Y, W, Y);
    public Float4 XYWZ { readonly get => new(X, Y, W, Z); set { X = value.X; Y = value.Y; W = value.Z; Z = value.W; } }
    public readonly Float4 XYXW => new(X, Y, X, W);
    public readonly Float4 XYXY => new(X, Y, X, Y);
    public readonly Float4 XYXZ => new(X, Y, X, Z);
    public readonly Float4 XYYX => new(X, Y, Y, X);
    public readonly Float4 XYYY => new(X, Y, Y, Y);
    public Float3 XYZ { readonly get => new(X, Y, Z); set { X = value.X; Y = value.Y; Z = value.Z; } }
    public Float4 XYZW { readonly get => new(X, Y, Z, W); set { X = value.X; Y = value.Y; Z = value.Z; W = value.W; } }
    public readonly Float4 XYZX => new(X, Y, Z, X);
    public readonly Float4 XYZZ => new(X, Y, Z, Z);
    public readonly Float4 XZWW => new(X, Z, W, W);
    public readonly Float4 XZWX => new(X, Z, W, X);
    public Float4 XZWY { readonly get => new(X, Z, W, Y); set { X = value.X; Z = value.Y; W = value.Z; Y = value.W; } }
    public readonly Float4 XZWZ => new(X, Z, W, Z);
    public readonly Float4 XZXW => new(X, Z, X, W);
    public readonly Float4 XZXY => new(X, Z, X, Y);
    public readonly Float4 XZYZ => new(X, Z, Y, Z);
    public readonly Float4 XZZW => new(X, Z, Z, W);
    public readonly Float4 XZZZ => new(X, Z, Z, Z);
    public readonly Float4 YWWX => new(Y, W, W, X);
    public readonly Float4 YWWY => new(Y, W, W, Y);
    public readonly Float4 YWWZ => new(Y, W, W, Z);
    public readonly Float4 YWXX => new(Y, W, X, X);
    public readonly Float4 YWXY => new(Y, W, X, Y);
    public Float4 YWXZ { readonly get => new(Y, W, X, Z); set { Y = value.X; W = value.Y; X = value.Z; Z = value.W; } }
    public readonly Float4 YWYZ => new(Y, W, Y, Z);
    public Float4 YWZX { readonly get => new(Y, W, Z, X); set { Y = value.X; W = value.Y; Z = value.Z; X = value.W; } }
    public readonly Float4 YWZY => new(Y, W, Z, Y);
    public Float2 YX { readonly get => new(Y, X); set { Y = value.X; X = value.Y; } }
    public readonly Float4 YXWW => new(Y, X, W, W);
    public readonly Float4 YXWX => new(Y, X, W, X);
    public readonly Float4 YXWY => new(Y, X, W, Y);
    public Float4 YXWZ { readonly get => new(Y, X, W, Z); set { Y = value.X; X = value.Y; W = value.Z; Z = value.W; } }
    public readonly Float4 YXXW => new(Y, X, X, W);
    public readonly Float4 YXXX => new(Y, X, X, X);
    public readonly Float4 YXYW => new(Y, X, Y, W);
    public readonly Float4 YXYY => new(Y, X, Y, Y);
    public readonly Float4 YXYZ => new(Y, X, Y, Z);
    public readonly Float4 YXZX => new(Y, X, Z, X);
    public readonly Float4 YXZY => new(Y, X, Z, Y);
    public readonly Float2 YY => new(Y, Y);
    public readonly Float4 YYWX => new(Y, Y, W, X);
    public readonly Float4 YYWY => new(Y, Y, W, Y);
    public readonly Float4 YYXW => new(Y, Y, X, W);
    public readonly Float4 YYXX => new(Y, Y, X, X);
    public readonly Float4 YYXZ => new(Y, Y, X, Z);
    public readonly Float4 YYYW => new(Y, Y, Y, W);
    public readonly Float4 YYYX => new(Y, Y, Y, X);
    public readonly Float4 YYYY => new(Y, Y, Y, Y);
    public readonly Float4 YYYZ => new(Y, Y, Y, Z);
    public readonly Float4 YYZW => new(Y, Y, Z, W);
    public readonly Float4 YYZX => new(Y, Y, Z, X);
    public readonly Float4 YYZZ => new(Y, Y, Z, Z);
    public readonly Float4 YZWW => new(Y, Z, W, W);
    public Float4 YZWX { readonly get => new(Y, Z, W, X); set { Y = value.X; Z = value.Y; W = value.Z; X = value.W; } }
    public readonly Float4 YZWY => new(Y, Z, W, Y);
    public readonly Float4 YZWZ => new(Y, Z, W, Z);
    public readonly Float4 YZXX => new(Y, Z, X, X);
    public readonly Float4 YZXY => new(Y, Z, X, Y);
    public readonly Float4 YZYX => new(Y, Z, Y, X);
    public readonly Float4 YZYZ => new(Y, Z, Y, Z);
    public readonly Float4 YZZW => new(Y, Z, Z, W);
    public readonly Float4 YZZY => new(Y, Z, Z, Y);
    public readonly Float4 YZZZ => new(Y, Z, Z, Z);
    public Float2 ZW { readonly get => new(Z, W); set { Z = value.X; W = value.Y; } }
    public readonly Float4 ZWWX => new(Z, W, W, X);
    public readonly Float4 ZWWZ => new(Z, W, W, Z);
    public readonly Float4 ZWXW => new(Z, W, X, W);
    public readonly Float4 ZWXX => new(Z, W, X, X);
    public Float4 ZWXY { readonly get => new(Z, W, X, Y); set { Z = value.X; W = value.Y; X = value.Z; Y = value.W; } }
    public readonly Float4 ZWXZ => new(Z, W, X, Z);
    public Float4 ZWYX { readonly get => new(Z, W, Y, X); set { Z = value.X; W = value.Y; Y = value.Z; X = value.W; } }
    public readonly Float4 ZWYY => new(Z, W, Y, Y);
    public readonly Float4 ZWYZ => new(Z, W, Y, Z);
    public readonly Float4 ZWZX => new(Z, W, Z, X);
    public readonly Float4 ZWZY => new(Z, W, Z, Y);
    public readonly Float4 ZWZZ => new(Z, W, Z, Z);
    public readonly Float4 ZXWW => new(Z, X, W, W);
    public readonly Float4 ZXWX => new(Z, X, W, X);
    public Float4 ZXWY { readonly get => new(Z, X, W, Y); set { Z = value.X; X = value.Y; W = value.Z; Y = value.W; } }
    public readonly Float4 ZXWZ => new(Z, X, W, Z);
    public readonly Float4 ZXXW => new(Z, X, X, W);
    public readonly Float4 ZXXX => new(Z, X, X, X);
    public readonly Float4 ZXXY => new(Z, X, X, Y);
    public Float4 ZXYW { readonly get => new(Z, X, Y, W); set { Z = value.X; X = value.Y; Y = value.Z; W = value.W; } }
    public readonly Float4 ZXYX => new(Z, X, Y, X);
    public readonly Float4 ZXYY => new(Z, X, Y, Y);
    public readonly Float4 ZXZX => new(Z, X, Z, X);
    public readonly Float4 ZXZY => new(Z, X, Z, Y);
    public readonly Float4 ZXZZ => new(Z, X, Z, Z);
    public readonly Float4 ZYWW => new(Z, Y, W, W);
    public Float4 ZYWX { readonly get => new(Z, Y, W, X); set { Z = value.X; Y = value.Y; W = value.Z; X = value.W; } }
    public readonly Float4 ZYWY => new(Z, Y, W, Y);
    public readonly Float4 ZYWZ => new(Z, Y, W, Z);
    public Float4 ZYXW { readonly get => new(Z, Y, X, W); set { Z = value.X; Y = value.Y; X = value.Z; W = value.W; } }
    public readonly Float4 ZYXX => new(Z, Y, X, X);
    public readonly Float4 ZYXY => new(Z, Y, X, Y);
    public readonly Float4 ZYXZ => new(Z, Y, X, Z);
    public readonly Float4 ZYYW => new(Z, Y, Y, W);
    public readonly Float4 ZYYY => new(Z, Y, Y, Y);
    public readonly Float4 ZYYZ => new(Z, Y, Y, Z);
    public readonly Float4 ZYZW => new(Z, Y, Z, W);
    public readonly Float4 ZYZZ => new(Z, Y, Z, Z);
    public readonly Float4 ZZWW => new(Z, Z, W, W);
    public readonly Float4 ZZWX => new(Z, Z, W, X);
    public readonly Float4 ZZWY => new(Z, Z, W, Y);
    public readonly Float4 ZZWZ => new(Z, Z, W, Z);
    public readonly Float4 ZZXX => new(Z, Z, X, X);
    public readonly Float4 ZZXY => new(Z, Z, X, Y);
    public readonly Float4 ZZYX => new(Z, Z, Y, X);
    public readonly Float4 ZZYZ => new(Z, Z, Y, Z);
    public readonly Float4 ZZZX => new(Z, Z, Z, X);
    public readonly Float4 ZZZY => new(Z, Z, Z, Y);
    public readonly Float4 WWWW => new(W, W, W, W);
    public readonly Float4 WWWY => new(W, W, W, Y);
    public readonly Float4 WWYW => new(W, W, Y, W);
    public readonly Float4 WWZX => new(W, W, Z, X);
    public readonly Float4 WXWX => new(W, X, W, X);
    public readonly Float4 WXXX => new(W, X, X, X);
    public readonly Float4 WXXZ => new(W, X, X, Z);
    public Float4 WXYZ { readonly get => new(W, X, Y, Z); set { W = value.X; X = value.Y; Y = value.Z; Z = value.W; } }
    public Float4 WXZY { readonly get => new(W, X, Z, Y); set { W = value.X; X = value.Y; Z = value.Z; Y = value.W; } }
    public readonly Float4 WYXX => new(W, Y, X, X);
    public Float4 WYXZ { readonly get => new(W, Y, X, Z); set { W = value.X; Y = value.Y; X = value.Z; Z = value.W; } }
    public readonly Float4 WYYX => new(W, Y, Y, X);
    public Float4 WYZX { readonly get => new(W, Y, Z, X); set { W = value.X; Y = value.Y; Z = value.Z; X = value.W; } }
    public readonly Float4 WYZY => new(W, Y, Z, Y);
    public readonly Float4 WZWZ => new(W, Z, W, Z);
    public readonly Float4 WZXW => new(W, Z, X, W);
    public readonly Float4 WZXZ => new(W, Z, X, Z);
    public readonly Float4 WZYW => new(W, Z, Y, W);
    public readonly Float4 WZYY => new(W, Z, Y, Y);
    public readonly Float4 WZZW => new(W, Z, Z, W);
    public readonly Float4 WZZZ => new(W, Z, Z, Z);
    public readonly Float4 XWWX => new(X, W, W, X);
    public readonly Float4 XWWZ => new(X, W, W, Z);
    public readonly Float4 XWXW => new(X, W, X, W);
    public readonly Float4 XWXZ => new(X, W, X, Z);
    public readonly Float4 XWYW => new(X, W, Y, W);
    public readonly Float4 XWYY => new(X, W, Y, Y);
    public readonly Float4 XWZW => new(X, W, Z, W);
    public readonly Float4 XWZZ => new(X, W, Z, Z);
    public readonly Float4 XXWX => new(X, X, W, X);
    public readonly Float4 XXXY => new(X, X, X, Y);
    public readonly Float4 XXXZ => new(X, X, X, Z);
    public readonly Float4 XXYX => new(X, X, Y, X);
    public readonly Float4 XXYY => new(X, X, Y, Y);
    public readonly Float4 XXZW => new(X, X, Z, W);
    public readonly Float4 XYWX => new(X, Y, W, X);
    public readonly Float4 XYXX => new(X, Y, X, X);
    public readonly Float4 XYYW => new(X, Y, Y, W);
    public readonly Float4 XYYZ => new(X, Y, Y, Z);
    public readonly Float4 XYZY => new(X, Y, Z, Y);
    public readonly Float4 XZXX => new(X, Z, X, X);
    public readonly Float4 XZXZ => new(X, Z, X, Z);
    public Float4 XZYW { readonly get => new(X, Z, Y, W); set { X = value.X; Z = value.Y; Y = value.Z; W = value.W; } }
    public readonly Float4 XZYX => new(X, Z, Y, X);
    public readonly Float4 XZYY => new(X, Z, Y, Y);
    public readonly Float4 XZZX => new(X, Z, Z, X);
    public readonly Float4 XZZY => new(X, Z, Z, Y);
    public readonly Float4 YWWW => new(Y, W, W, W);
    public readonly Float4 YWXW => new(Y, W, X, W);
    public readonly Float4 YWYW => new(Y, W, Y, W);
    public readonly Float4 YWYX => new(Y, W, Y, X);
    public readonly Float4 YWYY => new(Y, W, Y, Y);
    public readonly Float4 YWZW => new(Y, W, Z, W);
    public readonly Float4 YWZZ => new(Y, W, Z, Z);
    public readonly Float4 YXXY => new(Y, X, X, Y);
    public readonly Float4 YXXZ => new(Y, X, X, Z);
    public readonly Float4 YXYX => new(Y, X, Y, X);
    public Float4 YXZW { readonly get => new(Y, X, Z, W); set { Y = value.X; X = value.Y; Z = value.Z; W = value.W; } }
    public readonly Float4 YXZZ => new(Y, X, Z, Z);
    public readonly Float4 YYWW => new(Y, Y, W, W);
    public readonly Float4 YYWZ => new(Y, Y, W, Z);
    public readonly Float4 YYXY => new(Y, Y, X, Y);
    public readonly Float4 YYZY => new(Y, Y, Z, Y);
    public Float4 YZXW { readonly get => new(Y, Z, X, W); set { Y = value.X; Z = value.Y; X = value.Z; W = value.W; } }
    public readonly Float4 YZXZ => new(Y, Z, X, Z);
    public readonly Float4 YZYW => new(Y, Z, Y, W);
    public readonly Float4 YZYY => new(Y, Z, Y, Y);
    public readonly Float4 YZZX => new(Y, Z, Z, X);
    public readonly Float4 ZWWW => new(Z, W, W, W);
    public readonly Float4 ZWWY => new(Z, W, W, Y);
    public readonly Float4 ZWYW => new(Z, W, Y, W);
    public readonly Float4 ZWZW => new(Z, W, Z, W);
    public readonly Float4 ZXXZ => new(Z, X, X, Z);
    public readonly Float4 ZXYZ => new(Z, X, Y, Z);
    public readonly Float4 ZXZW => new(Z, X, Z, W);
    public readonly Float4 ZYYX => new(Z, Y, Y, X);
    public readonly Float4 ZYZX => new(Z, Y, Z, X);
    public readonly Float4 ZYZY => new(Z, Y, Z, Y);
    public readonly Float4 ZZXW => new(Z, Z, X, W);
    public readonly Float4 ZZXZ => new(Z, Z, X, Z);
    public readonly Float4 ZZYW => new(Z, Z, Y, W);
    public readonly Float4 ZZYY => new(Z, Z, Y, Y);
    public readonly Float4 ZZZW => new(Z, Z, Z, W);
    public readonly Float4 ZZZZ => new(Z, Z, Z, Z);

    public static Float4 operator +(Float4 a, Float4 b) => new(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
    public static Float4 operator +(Float4 a, float b) => new(a.X + b, a.Y + b, a.Z + b, a.W + b);
    public static Float4 operator +(float a, Float4 b) => new(a + b.X, a + b.Y, a + b.Z, a + b.W);
    public static Float4 operator -(Float4 a, Float4 b) => new(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W);
    public static Float4 operator -(Float4 a, float b) => new(a.X - b, a.Y - b, a.Z - b, a.W - b);
    public static Float4 operator -(float a, Float4 b) => new(a - b.X, a - b.Y, a - b.Z, a - b.W);
    public static Float4 operator *(Float4 a, Float4 b) => new(a.X * b.X, a.Y * b.Y, a.Z * b.Z, a.W * b.W);
    public static Float4 operator *(Float4 a, float b) => new(a.X * b, a.Y * b, a.Z * b, a.W * b);
    public static Float4 operator *(float a, Float4 b) => new(a * b.X, a * b.Y, a * b.Z, a * b.W);
    public static Float4 operator /(Float4 a, Float4 b) => new(a.X / b.X, a.Y / b.Y, a.Z / b.Z, a.W / b.W);
    public static Float4 operator /(Float4 a, float b) => new(a.X / b, a.Y / b, a.Z / b, a.W / b);
    public static Float4 operator /(float a, Float4 b) => new(a / b.X, a / b.Y, a / b.Z, a / b.W);
    public static Float4 operator %(Float4 a, Float4 b) => new(a.X % b.X, a.Y % b.Y, a.Z % b.Z, a.W % b.W);
    public static Float4 operator %(Float4 a, float b) => new(a.X % b, a.Y % b, a.Z % b, a.W % b);
    public static Float4 operator %(float a, Float4 b) => new(a % b.X, a % b.Y, a % b.Z, a % b.W);
    public static Float4 operator -(Float4 a) => new(-a.X, -a.Y, -a.Z, -a.W);
    public static Float4 operator +(Float4 a) => a;
    public static Bool4 operator <(Float4 a, Float4 b) => new(a.X < b.X, a.Y < b.Y, a.Z < b.Z, a.W < b.W);
    public static Bool4 operator <(Float4 a, float b) => new(a.X < b, a.Y < b, a.Z < b, a.W < b);
    public static Bool4 operator >(Float4 a, Float4 b) => new(a.X > b.X, a.Y > b.Y, a.Z > b.Z, a.W > b.W);
    public static Bool4 operator >(Float4 a, float b) => new(a.X > b, a.Y > b, a.Z > b, a.W > b);
    public static Bool4 operator <=(Float4 a, Float4 b) => new(a.X <= b.X, a.Y <= b.Y, a.Z <= b.Z, a.W <= b.W);
    public static Bool4 operator <=(Float4 a, float b) => new(a.X <= b, a.Y <= b, a.Z <= b, a.W <= b);
    public static Bool4 operator >=(Float4 a, Float4 b) => new(a.X >= b.X, a.Y >= b.Y, a.Z >= b.Z, a.W >= b.W);
    public static Bool4 operator >=(Float4 a, float b) => new(a.X >= b, a.Y >= b, a.Z >= b, a.W >= b);
    public static Bool4 operator ==(Float4 a, Float4 b) => new(a.X == b.X, a.Y == b.Y, a.Z == b.Z, a.W == b.W);
    public static Bool4 operator ==(Float4 a, float b) => new(a.X == b, a.Y == b, a.Z == b, a.W == b);
    public static Bool4 operator !=(Float4 a, Float4 b) => new(a.X != b.X, a.Y != b.Y, a.Z != b.Z, a.W != b.W);
    public static Bool4 operator !=(Float4 a, float b) => new(a.X != b, a.Y != b, a.Z != b, a.W != b);
    public static explicit operator Int4(Float4 a) => new((int)a.X, (int)a.Y, (int)a.Z, (int)a.W);
    public static explicit operator UInt4(Float4 a) => new((uint)a.X, (uint)a.Y, (uint)a.Z, (uint)a.W);
    public static explicit operator Bool4(Float4 a) => new(a.X != 0, a.Y != 0, a.Z != 0, a.W != 0);
    public static implicit operator Float4(float a) => new(a, a, a, a);
    public override readonly bool Equals(object? obj) => obj is Float4 other && X == other.X && Y == other.Y && Z == other.Z && W == other.W;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y, Z, W);
    public override readonly string ToString() => $"<{X}, {Y}, {Z}, {W}>";
}

[StructLayout(LayoutKind.Sequential)]
public partial struct Int2
{
    public int X;
    public int Y;

    public Int2(int x, int y)
    {
        X = x;
        Y = y;
    }


    public int this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }

    public static Int2 Zero => default;
    public static Int2 One => new(1, 1);

    public Int2 XY { readonly get => new(X, Y); set { X = value.X; Y = value.Y; } }

    public static Int2 operator +(Int2 a, Int2 b) => new(a.X + b.X, a.Y + b.Y);
    public static Int2 operator +(Int2 a, int b) => new(a.X + b, a.Y + b);
    public static Int2 operator +(int a, Int2 b) => new(a + b.X, a + b.Y);
    public static Int2 operator -(Int2 a, Int2 b) => new(a.X - b.X, a.Y - b.Y);
    public static Int2 operator -(Int2 a, int b) => new(a.X - b, a.Y - b);
    public static Int2 operator -(int a, Int2 b) => new(a - b.X, a - b.Y);
    public static Int2 operator *(Int2 a, Int2 b) => new(a.X * b.X, a.Y * b.Y);
    public static Int2 operator *(Int2 a, int b) => new(a.X * b, a.Y * b);
    public static Int2 operator *(int a, Int2 b) => new(a * b.X, a * b.Y);
    public static Int2 operator /(Int2 a, Int2 b) => new(a.X / b.X, a.Y / b.Y);
    public static Int2 operator /(Int2 a, int b) => new(a.X / b, a.Y / b);
    public static Int2 operator /(int a, Int2 b) => new(a / b.X, a / b.Y);
    public static Int2 operator %(Int2 a, Int2 b) => new(a.X % b.X, a.Y % b.Y);
    public static Int2 operator %(Int2 a, int b) => new(a.X % b, a.Y % b);
    public static Int2 operator %(int a, Int2 b) => new(a % b.X, a % b.Y);
    public static Int2 operator &(Int2 a, Int2 b) => new(a.X & b.X, a.Y & b.Y);
    public static Int2 operator &(Int2 a, int b) => new(a.X & b, a.Y & b);
    public static Int2 operator &(int a, Int2 b) => new(a & b.X, a & b.Y);
    public static Int2 operator |(Int2 a, Int2 b) => new(a.X | b.X, a.Y | b.Y);
    public static Int2 operator |(Int2 a, int b) => new(a.X | b, a.Y | b);
    public static Int2 operator |(int a, Int2 b) => new(a | b.X, a | b.Y);
    public static Int2 operator ^(Int2 a, Int2 b) => new(a.X ^ b.X, a.Y ^ b.Y);
    public static Int2 operator ^(Int2 a, int b) => new(a.X ^ b, a.Y ^ b);
    public static Int2 operator ^(int a, Int2 b) => new(a ^ b.X, a ^ b.Y);
    public static Int2 operator -(Int2 a) => new(-a.X, -a.Y);
    public static Int2 operator +(Int2 a) => a;
    public static Int2 operator ~(Int2 a) => new(~a.X, ~a.Y);
    public static Int2 operator <<(Int2 a, int b) => new(a.X << b, a.Y << b);
    public static Int2 operator >>(Int2 a, int b) => new(a.X >> b, a.Y >> b);
    public static Int2 operator <<(Int2 a, Int2 b) => new(a.X << b.X, a.Y << b.Y);
    public static Int2 operator >>(Int2 a, Int2 b) => new(a.X >> b.X, a.Y >> b.Y);
    public static Bool2 operator <(Int2 a, Int2 b) => new(a.X < b.X, a.Y < b.Y);
    public static Bool2 operator <(Int2 a, int b) => new(a.X < b, a.Y < b);
    public static Bool2 operator >(Int2 a, Int2 b) => new(a.X > b.X, a.Y > b.Y);
    public static Bool2 operator >(Int2 a, int b) => new(a.X > b, a.Y > b);
    public static Bool2 operator <=(Int2 a, Int2 b) => new(a.X <= b.X, a.Y <= b.Y);
    public static Bool2 operator <=(Int2 a, int b) => new(a.X <= b, a.Y <= b);
    public static Bool2 operator >=(Int2 a, Int2 b) => new(a.X >= b.X, a.Y >= b.Y);
    public static Bool2 operator >=(Int2 a, int b) => new(a.X >= b, a.Y >= b);
    public static Bool2 operator ==(Int2 a, Int2 b) => new(a.X == b.X, a.Y == b.Y);
    public static Bool2 operator ==(Int2 a, int b) => new(a.X == b, a.Y == b);
    public static Bool2 operator !=(Int2 a, Int2 b) => new(a.X != b.X, a.Y != b.Y);
    public static Bool2 operator !=(Int2 a, int b) => new(a.X != b, a.Y != b);
    public static implicit operator Float2(Int2 a) => new((float)a.X, (float)a.Y);
    public static explicit operator UInt2(Int2 a) => new((uint)a.X, (uint)a.Y);
    public static explicit operator Bool2(Int2 a) => new(a.X != 0, a.Y != 0);
    public static implicit operator Int2(int a) => new(a, a);
    public override readonly bool Equals(object? obj) => obj is Int2 other && X == other.X && Y == other.Y;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y);
    public override readonly string ToString() => $"<{X}, {Y}>";
}

[StructLayout(LayoutKind.Sequential)]
public partial struct Int3
{
    public int X;
    public int Y;
    public int Z;

    public Int3(int x, int y, int z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public Int3(Int2 xy, int z) : this(xy.X, xy.Y, z) { }
    public Int3(int x, Int2 yz) : this(x, yz.X, yz.Y) { }

    public int this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, 2 => Z, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; case 2: Z = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }

    public static Int3 Zero => default;
    public static Int3 One => new(1, 1, 1);

    public Int2 XY { readonly get => new(X, Y); set { X = value.X; Y = value.Y; } }

    public static Int3 operator +(Int3 a, Int3 b) => new(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    public static Int3 operator +(Int3 a, int b) => new(a.X + b, a.Y + b, a.Z + b);
    public static Int3 operator +(int a, Int3 b) => new(a + b.X, a + b.Y, a + b.Z);
    public static Int3 operator -(Int3 a, Int3 b) => new(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static Int3 operator -(Int3 a, int b) => new(a.X - b, a.Y - b, a.Z - b);
    public static Int3 operator -(int a, Int3 b) => new(a - b.X, a - b.Y, a - b.Z);
    public static Int3 operator *(Int3 a, Int3 b) => new(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
    public static Int3 operator *(Int3 a, int b) => new(a.X * b, a.Y * b, a.Z * b);
    public static Int3 operator *(int a, Int3 b) => new(a * b.X, a * b.Y, a * b.Z);
    public static Int3 operator /(Int3 a, Int3 b) => new(a.X / b.X, a.Y / b.Y, a.Z / b.Z);
    public static Int3 operator /(Int3 a, int b) => new(a.X / b, a.Y / b, a.Z / b);
    public static Int3 operator /(int a, Int3 b) => new(a / b.X, a / b.Y, a / b.Z);
    public static Int3 operator %(Int3 a, Int3 b) => new(a.X % b.X, a.Y % b.Y, a.Z % b.Z);
    public static Int3 operator %(Int3 a, int b) => new(a.X % b, a.Y % b, a.Z % b);
    public static Int3 operator %(int a, Int3 b) => new(a % b.X, a % b.Y, a % b.Z);
    public static Int3 operator &(Int3 a, Int3 b) => new(a.X & b.X, a.Y & b.Y, a.Z & b.Z);
    public static Int3 operator &(Int3 a, int b) => new(a.X & b, a.Y & b, a.Z & b);
    public static Int3 operator &(int a, Int3 b) => new(a & b.X, a & b.Y, a & b.Z);
    public static Int3 operator |(Int3 a, Int3 b) => new(a.X | b.X, a.Y | b.Y, a.Z | b.Z);
    public static Int3 operator |(Int3 a, int b) => new(a.X | b, a.Y | b, a.Z | b);
    public static Int3 operator |(int a, Int3 b) => new(a | b.X, a | b.Y, a | b.Z);
    public static Int3 operator ^(Int3 a, Int3 b) => new(a.X ^ b.X, a.Y ^ b.Y, a.Z ^ b.Z);
    public static Int3 operator ^(Int3 a, int b) => new(a.X ^ b, a.Y ^ b, a.Z ^ b);
    public static Int3 operator ^(int a, Int3 b) => new(a ^ b.X, a ^ b.Y, a ^ b.Z);
    public static Int3 operator -(Int3 a) => new(-a.X, -a.Y, -a.Z);
    public static Int3 operator +(Int3 a) => a;
    public static Int3 operator ~(Int3 a) => new(~a.X, ~a.Y, ~a.Z);
    public static Int3 operator <<(Int3 a, int b) => new(a.X << b, a.Y << b, a.Z << b);
    public static Int3 operator >>(Int3 a, int b) => new(a.X >> b, a.Y >> b, a.Z >> b);
    public static Int3 operator <<(Int3 a, Int3 b) => new(a.X << b.X, a.Y << b.Y, a.Z << b.Z);
    public static Int3 operator >>(Int3 a, Int3 b) => new(a.X >> b.X, a.Y >> b.Y, a.Z >> b.Z);
    public static Bool3 operator <(Int3 a, Int3 b) => new(a.X < b.X, a.Y < b.Y, a.Z < b.Z);
    public static Bool3 operator <(Int3 a, int b) => new(a.X < b, a.Y < b, a.Z < b);
    public static Bool3 operator >(Int3 a, Int3 b) => new(a.X > b.X, a.Y > b.Y, a.Z > b.Z);
    public static Bool3 operator >(Int3 a, int b) => new(a.X > b, a.Y > b, a.Z > b);
    public static Bool3 operator <=(Int3 a, Int3 b) => new(a.X <= b.X, a.Y <= b.Y, a.Z <= b.Z);
    public static Bool3 operator <=(Int3 a, int b) => new(a.X <= b, a.Y <= b, a.Z <= b);
    public static Bool3 operator >=(Int3 a, Int3 b) => new(a.X >= b.X, a.Y >= b.Y, a.Z >= b.Z);
    public static Bool3 operator >=(Int3 a, int b) => new(a.X >= b, a.Y >= b, a.Z >= b);
    public static Bool3 operator ==(Int3 a, Int3 b) => new(a.X == b.X, a.Y == b.Y, a.Z == b.Z);
    public static Bool3 operator ==(Int3 a, int b) => new(a.X == b, a.Y == b, a.Z == b);
    public static Bool3 operator !=(Int3 a, Int3 b) => new(a.X != b.X, a.Y != b.Y, a.Z != b.Z);
    public static Bool3 operator !=(Int3 a, int b) => new(a.X != b, a.Y != b, a.Z != b);
    public static implicit operator Float3(Int3 a) => new((float)a.X, (float)a.Y, (float)a.Z);
    public static explicit operator UInt3(Int3 a) => new((uint)a.X, (uint)a.Y, (uint)a.Z);
    public static explicit operator Bool3(Int3 a) => new(a.X != 0, a.Y != 0, a.Z != 0);
    public static implicit operator Int3(int a) => new(a, a, a);
    public override readonly bool Equals(object? obj) => obj is Int3 other && X == other.X && Y == other.Y && Z == other.Z;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y, Z);
    public override readonly string ToString() => $"<{X}, {Y}, {Z}>";
}

[StructLayout(LayoutKind.Sequential)]
public partial struct Int4
{
    public int X;
    public int Y;
    public int Z;
    public int W;

    public Int4(int x, int y, int z, int w)
    {
        X = x;
        Y = y;
        Z = z;
        W = w;
    }

    public Int4(Int3 xyz, int w) : this(xyz.X, xyz.Y, xyz.Z, w) { }
    public Int4(int x, Int3 yzw) : this(x, yzw.X, yzw.Y, yzw.Z) { }
    public Int4(Int2 xy, Int2 zw) : this(xy.X, xy.Y, zw.X, zw.Y) { }
    public Int4(Int2 xy, int z, int w) : this(xy.X, xy.Y, z, w) { }
    public Int4(int x, int y, Int2 zw) : this(x, y, zw.X, zw.Y) { }

    public int this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, 2 => Z, 3 => W, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; case 2: Z = value; break; case 3: W = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }

    public static Int4 Zero => default;
    public static Int4 One => new(1, 1, 1, 1);

    public Int2 XY { readonly get => new(X, Y); set { X = value.X; Y = value.Y; } }
    public Int2 ZW { readonly get => new(Z, W); set { Z = value.X; W = value.Y; } }

    public static Int4 operator +(Int4 a, Int4 b) => new(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
    public static Int4 operator +(Int4 a, int b) => new(a.X + b, a.Y + b, a.Z + b, a.W + b);
    public static Int4 operator +(int a, Int4 b) => new(a + b.X, a + b.Y, a + b.Z, a + b.W);
    public static Int4 operator -(Int4 a, Int4 b) => new(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W);
    public static Int4 operator -(Int4 a, int b) => new(a.X - b, a.Y - b, a.Z - b, a.W - b);
    public static Int4 operator -(int a, Int4 b) => new(a - b.X, a - b.Y, a - b.Z, a - b.W);
    public static Int4 operator *(Int4 a, Int4 b) => new(a.X * b.X, a.Y * b.Y, a.Z * b.Z, a.W * b.W);
    public static Int4 operator *(Int4 a, int b) => new(a.X * b, a.Y * b, a.Z * b, a.W * b);
    public static Int4 operator *(int a, Int4 b) => new(a * b.X, a * b.Y, a * b.Z, a * b.W);
    public static Int4 operator /(Int4 a, Int4 b) => new(a.X / b.X, a.Y / b.Y, a.Z / b.Z, a.W / b.W);
    public static Int4 operator /(Int4 a, int b) => new(a.X / b, a.Y / b, a.Z / b, a.W / b);
    public static Int4 operator /(int a, Int4 b) => new(a / b.X, a / b.Y, a / b.Z, a / b.W);
    public static Int4 operator %(Int4 a, Int4 b) => new(a.X % b.X, a.Y % b.Y, a.Z % b.Z, a.W % b.W);
    public static Int4 operator %(Int4 a, int b) => new(a.X % b, a.Y % b, a.Z % b, a.W % b);
    public static Int4 operator %(int a, Int4 b) => new(a % b.X, a % b.Y, a % b.Z, a % b.W);
    public static Int4 operator &(Int4 a, Int4 b) => new(a.X & b.X, a.Y & b.Y, a.Z & b.Z, a.W & b.W);
    public static Int4 operator &(Int4 a, int b) => new(a.X & b, a.Y & b, a.Z & b, a.W & b);
    public static Int4 operator &(int a, Int4 b) => new(a & b.X, a & b.Y, a & b.Z, a & b.W);
    public static Int4 operator |(Int4 a, Int4 b) => new(a.X | b.X, a.Y | b.Y, a.Z | b.Z, a.W | b.W);
    public static Int4 operator |(Int4 a, int b) => new(a.X | b, a.Y | b, a.Z | b, a.W | b);
    public static Int4 operator |(int a, Int4 b) => new(a | b.X, a | b.Y, a | b.Z, a | b.W);
    public static Int4 operator ^(Int4 a, Int4 b) => new(a.X ^ b.X, a.Y ^ b.Y, a.Z ^ b.Z, a.W ^ b.W);
    public static Int4 operator ^(Int4 a, int b) => new(a.X ^ b, a.Y ^ b, a.Z ^ b, a.W ^ b);
    public static Int4 operator ^(int a, Int4 b) => new(a ^ b.X, a ^ b.Y, a ^ b.Z, a ^ b.W);
    public static Int4 operator -(Int4 a) => new(-a.X, -a.Y, -a.Z, -a.W);
    public static Int4 operator +(Int4 a) => a;
    public static Int4 operator ~(Int4 a) => new(~a.X, ~a.Y, ~a.Z, ~a.W);
    public static Int4 operator <<(Int4 a, int b) => new(a.X << b, a.Y << b, a.Z << b, a.W << b);
    public static Int4 operator >>(Int4 a, int b) => new(a.X >> b, a.Y >> b, a.Z >> b, a.W >> b);
    public static Int4 operator <<(Int4 a, Int4 b) => new(a.X << b.X, a.Y << b.Y, a.Z << b.Z, a.W << b.W);
    public static Int4 operator >>(Int4 a, Int4 b) => new(a.X >> b.X, a.Y >> b.Y, a.Z >> b.Z, a.W >> b.W);
    public static Bool4 operator <(Int4 a, Int4 b) => new(a.X < b.X, a.Y < b.Y, a.Z < b.Z, a.W < b.W);
    public static Bool4 operator <(Int4 a, int b) => new(a.X < b, a.Y < b, a.Z < b, a.W < b);
    public static Bool4 operator >(Int4 a, Int4 b) => new(a.X > b.X, a.Y > b.Y, a.Z > b.Z, a.W > b.W);
    public static Bool4 operator >(Int4 a, int b) => new(a.X > b, a.Y > b, a.Z > b, a.W > b);
    public static Bool4 operator <=(Int4 a, Int4 b) => new(a.X <= b.X, a.Y <= b.Y, a.Z <= b.Z, a.W <= b.W);
    public static Bool4 operator <=(Int4 a, int b) => new(a.X <= b, a.Y <= b, a.Z <= b, a.W <= b);
    public static Bool4 operator >=(Int4 a, Int4 b) => new(a.X >= b.X, a.Y >= b.Y, a.Z >= b.Z, a.W >= b.W);
    public static Bool4 operator >=(Int4 a, int b) => new(a.X >= b, a.Y >= b, a.Z >= b, a.W >= b);
    public static Bool4 operator ==(Int4 a, Int4 b) => new(a.X == b.X, a.Y == b.Y, a.Z == b.Z, a.W == b.W);
    public static Bool4 operator ==(Int4 a, int b) => new(a.X == b, a.Y == b, a.Z == b, a.W == b);
    public static Bool4 operator !=(Int4 a, Int4 b) => new(a.X != b.X, a.Y != b.Y, a.Z != b.Z, a.W != b.W);
    public static Bool4 operator !=(Int4 a, int b) => new(a.X != b, a.Y != b, a.Z != b, a.W != b);
    public static implicit operator Float4(Int4 a) => new((float)a.X, (float)a.Y, (float)a.Z, (float)a.W);
    public static explicit operator UInt4(Int4 a) => new((uint)a.X, (uint)a.Y, (uint)a.Z, (uint)a.W);
    public static explicit operator Bool4(Int4 a) => new(a.X != 0, a.Y != 0, a.Z != 0, a.W != 0);
    public static implicit operator Int4(int a) => new(a, a, a, a);
    public override readonly bool Equals(object? obj) => obj is Int4 other && X == other.X && Y == other.Y && Z == other.Z && W == other.W;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y, Z, W);
    public override readonly string ToString() => $"<{X}, {Y}, {Z}, {W}>";
}

[StructLayout(LayoutKind.Sequential)]
public partial struct UInt2
{
    public uint X;
    public uint Y;

    public UInt2(uint x, uint y)
    {
        X = x;
        Y = y;
    }


    public uint this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }

    public static UInt2 Zero => default;
    public static UInt2 One => new(1, 1);

    public UInt2 XY { readonly get => new(X, Y); set { X = value.X; Y = value.Y; } }

    public static UInt2 operator +(UInt2 a, UInt2 b) => new(a.X + b.X, a.Y + b.Y);
    public static UInt2 operator +(UInt2 a, uint b) => new(a.X + b, a.Y + b);
    public static UInt2 operator +(uint a, UInt2 b) => new(a + b.X, a + b.Y);
    public static UInt2 operator -(UInt2 a, UInt2 b) => new(a.X - b.X, a.Y - b.Y);
    public static UInt2 operator -(UInt2 a, uint b) => new(a.X - b, a.Y - b);
    public static UInt2 operator -(uint a, UInt2 b) => new(a - b.X, a - b.Y);
    public static UInt2 operator *(UInt2 a, UInt2 b) => new(a.X * b.X, a.Y * b.Y);
    public static UInt2 operator *(UInt2 a, uint b) => new(a.X * b, a.Y * b);
    public static UInt2 operator *(uint a, UInt2 b) => new(a * b.X, a * b.Y);
    public static UInt2 operator /(UInt2 a, UInt2 b) => new(a.X / b.X, a.Y / b.Y);
    public static UInt2 operator /(UInt2 a, uint b) => new(a.X / b, a.Y / b);
    public static UInt2 operator /(uint a, UInt2 b) => new(a / b.X, a / b.Y);
    public static UInt2 operator %(UInt2 a, UInt2 b) => new(a.X % b.X, a.Y % b.Y);
    public static UInt2 operator %(UInt2 a, uint b) => new(a.X % b, a.Y % b);
    public static UInt2 operator %(uint a, UInt2 b) => new(a % b.X, a % b.Y);
    public static UInt2 operator &(UInt2 a, UInt2 b) => new(a.X & b.X, a.Y & b.Y);
    public static UInt2 operator &(UInt2 a, uint b) => new(a.X & b, a.Y & b);
    public static UInt2 operator &(uint a, UInt2 b) => new(a & b.X, a & b.Y);
    public static UInt2 operator |(UInt2 a, UInt2 b) => new(a.X | b.X, a.Y | b.Y);
    public static UInt2 operator |(UInt2 a, uint b) => new(a.X | b, a.Y | b);
    public static UInt2 operator |(uint a, UInt2 b) => new(a | b.X, a | b.Y);
    public static UInt2 operator ^(UInt2 a, UInt2 b) => new(a.X ^ b.X, a.Y ^ b.Y);
    public static UInt2 operator ^(UInt2 a, uint b) => new(a.X ^ b, a.Y ^ b);
    public static UInt2 operator ^(uint a, UInt2 b) => new(a ^ b.X, a ^ b.Y);
    public static UInt2 operator +(UInt2 a) => a;
    public static UInt2 operator ~(UInt2 a) => new(~a.X, ~a.Y);
    public static UInt2 operator <<(UInt2 a, int b) => new(a.X << b, a.Y << b);
    public static UInt2 operator >>(UInt2 a, int b) => new(a.X >> b, a.Y >> b);
    public static UInt2 operator <<(UInt2 a, Int2 b) => new(a.X << b.X, a.Y << b.Y);
    public static UInt2 operator >>(UInt2 a, Int2 b) => new(a.X >> b.X, a.Y >> b.Y);
    public static UInt2 operator <<(UInt2 a, UInt2 b) => new(a.X << (int)b.X, a.Y << (int)b.Y);
    public static UInt2 operator >>(UInt2 a, UInt2 b) => new(a.X >> (int)b.X, a.Y >> (int)b.Y);
    public static Bool2 operator <(UInt2 a, UInt2 b) => new(a.X < b.X, a.Y < b.Y);
    public static Bool2 operator <(UInt2 a, uint b) => new(a.X < b, a.Y < b);
    public static Bool2 operator >(UInt2 a, UInt2 b) => new(a.X > b.X, a.Y > b.Y);
    public static Bool2 operator >(UInt2 a, uint b) => new(a.X > b, a.Y > b);
    public static Bool2 operator <=(UInt2 a, UInt2 b) => new(a.X <= b.X, a.Y <= b.Y);
    public static Bool2 operator <=(UInt2 a, uint b) => new(a.X <= b, a.Y <= b);
    public static Bool2 operator >=(UInt2 a, UInt2 b) => new(a.X >= b.X, a.Y >= b.Y);
    public static Bool2 operator >=(UInt2 a, uint b) => new(a.X >= b, a.Y >= b);
    public static Bool2 operator ==(UInt2 a, UInt2 b) => new(a.X == b.X, a.Y == b.Y);
    public static Bool2 operator ==(UInt2 a, uint b) => new(a.X == b, a.Y == b);
    public static Bool2 operator !=(UInt2 a, UInt2 b) => new(a.X != b.X, a.Y != b.Y);
    public static Bool2 operator !=(UInt2 a, uint b) => new(a.X != b, a.Y != b);
    public static implicit operator Float2(UInt2 a) => new((float)a.X, (float)a.Y);
    public static explicit operator Int2(UInt2 a) => new((int)a.X, (int)a.Y);
    public static explicit operator Bool2(UInt2 a) => new(a.X != 0, a.Y != 0);
    public static implicit operator UInt2(uint a) => new(a, a);
    public override readonly bool Equals(object? obj) => obj is UInt2 other && X == other.X && Y == other.Y;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y);
    public override readonly string ToString() => $"<{X}, {Y}>";
}

[StructLayout(LayoutKind.Sequential)]
public partial struct UInt3
{
    public uint X;
    public uint Y;
    public uint Z;

    public UInt3(uint x, uint y, uint z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public UInt3(UInt2 xy, uint z) : this(xy.X, xy.Y, z) { }
    public UInt3(uint x, UInt2 yz) : this(x, yz.X, yz.Y) { }

    public uint this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, 2 => Z, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; case 2: Z = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }

    public static UInt3 Zero => default;
    public static UInt3 One => new(1, 1, 1);

    public UInt2 XY { readonly get => new(X, Y); set { X = value.X; Y = value.Y; } }

    public static UInt3 operator +(UInt3 a, UInt3 b) => new(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    public static UInt3 operator +(UInt3 a, uint b) => new(a.X + b, a.Y + b, a.Z + b);
    public static UInt3 operator +(uint a, UInt3 b) => new(a + b.X, a + b.Y, a + b.Z);
    public static UInt3 operator -(UInt3 a, UInt3 b) => new(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static UInt3 operator -(UInt3 a, uint b) => new(a.X - b, a.Y - b, a.Z - b);
    public static UInt3 operator -(uint a, UInt3 b) => new(a - b.X, a - b.Y, a - b.Z);
    public static UInt3 operator *(UInt3 a, UInt3 b) => new(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
    public static UInt3 operator *(UInt3 a, uint b) => new(a.X * b, a.Y * b, a.Z * b);
    public static UInt3 operator *(uint a, UInt3 b) => new(a * b.X, a * b.Y, a * b.Z);
    public static UInt3 operator /(UInt3 a, UInt3 b) => new(a.X / b.X, a.Y / b.Y, a.Z / b.Z);
    public static UInt3 operator /(UInt3 a, uint b) => new(a.X / b, a.Y / b, a.Z / b);
    public static UInt3 operator /(uint a, UInt3 b) => new(a / b.X, a / b.Y, a / b.Z);
    public static UInt3 operator %(UInt3 a, UInt3 b) => new(a.X % b.X, a.Y % b.Y, a.Z % b.Z);
    public static UInt3 operator %(UInt3 a, uint b) => new(a.X % b, a.Y % b, a.Z % b);
    public static UInt3 operator %(uint a, UInt3 b) => new(a % b.X, a % b.Y, a % b.Z);
    public static UInt3 operator &(UInt3 a, UInt3 b) => new(a.X & b.X, a.Y & b.Y, a.Z & b.Z);
    public static UInt3 operator &(UInt3 a, uint b) => new(a.X & b, a.Y & b, a.Z & b);
    public static UInt3 operator &(uint a, UInt3 b) => new(a & b.X, a & b.Y, a & b.Z);
    public static UInt3 operator |(UInt3 a, UInt3 b) => new(a.X | b.X, a.Y | b.Y, a.Z | b.Z);
    public static UInt3 operator |(UInt3 a, uint b) => new(a.X | b, a.Y | b, a.Z | b);
    public static UInt3 operator |(uint a, UInt3 b) => new(a | b.X, a | b.Y, a | b.Z);
    public static UInt3 operator ^(UInt3 a, UInt3 b) => new(a.X ^ b.X, a.Y ^ b.Y, a.Z ^ b.Z);
    public static UInt3 operator ^(UInt3 a, uint b) => new(a.X ^ b, a.Y ^ b, a.Z ^ b);
    public static UInt3 operator ^(uint a, UInt3 b) => new(a ^ b.X, a ^ b.Y, a ^ b.Z);
    public static UInt3 operator +(UInt3 a) => a;
    public static UInt3 operator ~(UInt3 a) => new(~a.X, ~a.Y, ~a.Z);
    public static UInt3 operator <<(UInt3 a, int b) => new(a.X << b, a.Y << b, a.Z << b);
    public static UInt3 operator >>(UInt3 a, int b) => new(a.X >> b, a.Y >> b, a.Z >> b);
    public static UInt3 operator <<(UInt3 a, Int3 b) => new(a.X << b.X, a.Y << b.Y, a.Z << b.Z);
    public static UInt3 operator >>(UInt3 a, Int3 b) => new(a.X >> b.X, a.Y >> b.Y, a.Z >> b.Z);
    public static UInt3 operator <<(UInt3 a, UInt3 b) => new(a.X << (int)b.X, a.Y << (int)b.Y, a.Z << (int)b.Z);
    public static UInt3 operator >>(UInt3 a, UInt3 b) => new(a.X >> (int)b.X, a.Y >> (int)b.Y, a.Z >> (int)b.Z);
    public static Bool3 operator <(UInt3 a, UInt3 b) => new(a.X < b.X, a.Y < b.Y, a.Z < b.Z);
    public static Bool3 operator <(UInt3 a, uint b) => new(a.X < b, a.Y < b, a.Z < b);
    public static Bool3 operator >(UInt3 a, UInt3 b) => new(a.X > b.X, a.Y > b.Y, a.Z > b.Z);
    public static Bool3 operator >(UInt3 a, uint b) => new(a.X > b, a.Y > b, a.Z > b);
    public static Bool3 operator <=(UInt3 a, UInt3 b) => new(a.X <= b.X, a.Y <= b.Y, a.Z <= b.Z);
    public static Bool3 operator <=(UInt3 a, uint b) => new(a.X <= b, a.Y <= b, a.Z <= b);
    public static Bool3 operator >=(UInt3 a, UInt3 b) => new(a.X >= b.X, a.Y >= b.Y, a.Z >= b.Z);
    public static Bool3 operator >=(UInt3 a, uint b) => new(a.X >= b, a.Y >= b, a.Z >= b);
    public static Bool3 operator ==(UInt3 a, UInt3 b) => new(a.X == b.X, a.Y == b.Y, a.Z == b.Z);
    public static Bool3 operator ==(UInt3 a, uint b) => new(a.X == b, a.Y == b, a.Z == b);
    public static Bool3 operator !=(UInt3 a, UInt3 b) => new(a.X != b.X, a.Y != b.Y, a.Z != b.Z);
    public static Bool3 operator !=(UInt3 a, uint b) => new(a.X != b, a.Y != b, a.Z != b);
    public static implicit operator Float3(UInt3 a) => new((float)a.X, (float)a.Y, (float)a.Z);
    public static explicit operator Int3(UInt3 a) => new((int)a.X, (int)a.Y, (int)a.Z);
    public static explicit operator Bool3(UInt3 a) => new(a.X != 0, a.Y != 0, a.Z != 0);
    public static implicit operator UInt3(uint a) => new(a, a, a);
    public override readonly bool Equals(object? obj) => obj is UInt3 other && X == other.X && Y == other.Y && Z == other.Z;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y, Z);
    public override readonly string ToString() => $"<{X}, {Y}, {Z}>";
}

[StructLayout(LayoutKind.Sequential)]
public partial struct UInt4
{
    public uint X;
    public uint Y;
    public uint Z;
    public uint W;

    public UInt4(uint x, uint y, uint z, uint w)
    {
        X = x;
        Y = y;
        Z = z;
        W = w;
    }

    public UInt4(UInt3 xyz, uint w) : this(xyz.X, xyz.Y, xyz.Z, w) { }
    public UInt4(uint x, UInt3 yzw) : this(x, yzw.X, yzw.Y, yzw.Z) { }
    public UInt4(UInt2 xy, UInt2 zw) : this(xy.X, xy.Y, zw.X, zw.Y) { }
    public UInt4(UInt2 xy, uint z, uint w) : this(xy.X, xy.Y, z, w) { }
    public UInt4(uint x, uint y, UInt2 zw) : this(x, y, zw.X, zw.Y) { }

    public uint this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, 2 => Z, 3 => W, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; case 2: Z = value; break; case 3: W = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }

    public static UInt4 Zero => default;
    public static UInt4 One => new(1, 1, 1, 1);

    public UInt2 XY { readonly get => new(X, Y); set { X = value.X; Y = value.Y; } }
    public UInt2 ZW { readonly get => new(Z, W); set { Z = value.X; W = value.Y; } }

    public static UInt4 operator +(UInt4 a, UInt4 b) => new(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
    public static UInt4 operator +(UInt4 a, uint b) => new(a.X + b, a.Y + b, a.Z + b, a.W + b);
    public static UInt4 operator +(uint a, UInt4 b) => new(a + b.X, a + b.Y, a + b.Z, a + b.W);
    public static UInt4 operator -(UInt4 a, UInt4 b) => new(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W);
    public static UInt4 operator -(UInt4 a, uint b) => new(a.X - b, a.Y - b, a.Z - b, a.W - b);
    public static UInt4 operator -(uint a, UInt4 b) => new(a - b.X, a - b.Y, a - b.Z, a - b.W);
    public static UInt4 operator *(UInt4 a, UInt4 b) => new(a.X * b.X, a.Y * b.Y, a.Z * b.Z, a.W * b.W);
    public static UInt4 operator *(UInt4 a, uint b) => new(a.X * b, a.Y * b, a.Z * b, a.W * b);
    public static UInt4 operator *(uint a, UInt4 b) => new(a * b.X, a * b.Y, a * b.Z, a * b.W);
    public static UInt4 operator /(UInt4 a, UInt4 b) => new(a.X / b.X, a.Y / b.Y, a.Z / b.Z, a.W / b.W);
    public static UInt4 operator /(UInt4 a, uint b) => new(a.X / b, a.Y / b, a.Z / b, a.W / b);
    public static UInt4 operator /(uint a, UInt4 b) => new(a / b.X, a / b.Y, a / b.Z, a / b.W);
    public static UInt4 operator %(UInt4 a, UInt4 b) => new(a.X % b.X, a.Y % b.Y, a.Z % b.Z, a.W % b.W);
    public static UInt4 operator %(UInt4 a, uint b) => new(a.X % b, a.Y % b, a.Z % b, a.W % b);
    public static UInt4 operator %(uint a, UInt4 b) => new(a % b.X, a % b.Y, a % b.Z, a % b.W);
    public static UInt4 operator &(UInt4 a, UInt4 b) => new(a.X & b.X, a.Y & b.Y, a.Z & b.Z, a.W & b.W);
    public static UInt4 operator &(UInt4 a, uint b) => new(a.X & b, a.Y & b, a.Z & b, a.W & b);
    public static UInt4 operator &(uint a, UInt4 b) => new(a & b.X, a & b.Y, a & b.Z, a & b.W);
    public static UInt4 operator |(UInt4 a, UInt4 b) => new(a.X | b.X, a.Y | b.Y, a.Z | b.Z, a.W | b.W);
    public static UInt4 operator |(UInt4 a, uint b) => new(a.X | b, a.Y | b, a.Z | b, a.W | b);
    public static UInt4 operator |(uint a, UInt4 b) => new(a | b.X, a | b.Y, a | b.Z, a | b.W);
    public static UInt4 operator ^(UInt4 a, UInt4 b) => new(a.X ^ b.X, a.Y ^ b.Y, a.Z ^ b.Z, a.W ^ b.W);
    public static UInt4 operator ^(UInt4 a, uint b) => new(a.X ^ b, a.Y ^ b, a.Z ^ b, a.W ^ b);
    public static UInt4 operator ^(uint a, UInt4 b) => new(a ^ b.X, a ^ b.Y, a ^ b.Z, a ^ b.W);
    public static UInt4 operator +(UInt4 a) => a;
    public static UInt4 operator ~(UInt4 a) => new(~a.X, ~a.Y, ~a.Z, ~a.W);
    public static UInt4 operator <<(UInt4 a, int b) => new(a.X << b, a.Y << b, a.Z << b, a.W << b);
    public static UInt4 operator >>(UInt4 a, int b) => new(a.X >> b, a.Y >> b, a.Z >> b, a.W >> b);
    public static UInt4 operator <<(UInt4 a, Int4 b) => new(a.X << b.X, a.Y << b.Y, a.Z << b.Z, a.W << b.W);
    public static UInt4 operator >>(UInt4 a, Int4 b) => new(a.X >> b.X, a.Y >> b.Y, a.Z >> b.Z, a.W >> b.W);
    public static UInt4 operator <<(UInt4 a, UInt4 b) => new(a.X << (int)b.X, a.Y << (int)b.Y, a.Z << (int)b.Z, a.W << (int)b.W);
    public static UInt4 operator >>(UInt4 a, UInt4 b) => new(a.X >> (int)b.X, a.Y >> (int)b.Y, a.Z >> (int)b.Z, a.W >> (int)b.W);
    public static Bool4 operator <(UInt4 a, UInt4 b) => new(a.X < b.X, a.Y < b.Y, a.Z < b.Z, a.W < b.W);
    public static Bool4 operator <(UInt4 a, uint b) => new(a.X < b, a.Y < b, a.Z < b, a.W < b);
    public static Bool4 operator >(UInt4 a, UInt4 b) => new(a.X > b.X, a.Y > b.Y, a.Z > b.Z, a.W > b.W);
    public static Bool4 operator >(UInt4 a, uint b) => new(a.X > b, a.Y > b, a.Z > b, a.W > b);
    public static Bool4 operator <=(UInt4 a, UInt4 b) => new(a.X <= b.X, a.Y <= b.Y, a.Z <= b.Z, a.W <= b.W);
    public static Bool4 operator <=(UInt4 a, uint b) => new(a.X <= b, a.Y <= b, a.Z <= b, a.W <= b);
    public static Bool4 operator >=(UInt4 a, UInt4 b) => new(a.X >= b.X, a.Y >= b.Y, a.Z >= b.Z, a.W >= b.W);
    public static Bool4 operator >=(UInt4 a, uint b) => new(a.X >= b, a.Y >= b, a.Z >= b, a.W >= b);
    public static Bool4 operator ==(UInt4 a, UInt4 b) => new(a.X == b.X, a.Y == b.Y, a.Z == b.Z, a.W == b.W);
    public static Bool4 operator ==(UInt4 a, uint b) => new(a.X == b, a.Y == b, a.Z == b, a.W == b);
    public static Bool4 operator !=(UInt4 a, UInt4 b) => new(a.X != b.X, a.Y != b.Y, a.Z != b.Z, a.W != b.W);
    public static Bool4 operator !=(UInt4 a, uint b) => new(a.X != b, a.Y != b, a.Z != b, a.W != b);
    public static implicit operator Float4(UInt4 a) => new((float)a.X, (float)a.Y, (float)a.Z, (float)a.W);
    public static explicit operator Int4(UInt4 a) => new((int)a.X, (int)a.Y, (int)a.Z, (int)a.W);
    public static explicit operator Bool4(UInt4 a) => new(a.X != 0, a.Y != 0, a.Z != 0, a.W != 0);
    public static implicit operator UInt4(uint a) => new(a, a, a, a);
    public override readonly bool Equals(object? obj) => obj is UInt4 other && X == other.X && Y == other.Y && Z == other.Z && W == other.W;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y, Z, W);
    public override readonly string ToString() => $"<{X}, {Y}, {Z}, {W}>";
}

[StructLayout(LayoutKind.Sequential)]
public partial struct Bool2
{
    public Bool X;
    public Bool Y;

    public Bool2(Bool x, Bool y)
    {
        X = x;
        Y = y;
    }


    public Bool this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }


    public static Bool2 operator !(Bool2 a) => new(!a.X, !a.Y);
    public static Bool2 operator &(Bool2 a, Bool2 b) => new(a.X & b.X, a.Y & b.Y);
    public static Bool2 operator |(Bool2 a, Bool2 b) => new(a.X | b.X, a.Y | b.Y);
    public static Bool2 operator ^(Bool2 a, Bool2 b) => new(a.X ^ b.X, a.Y ^ b.Y);
    public static Bool2 operator ==(Bool2 a, Bool2 b) => new((bool)a.X == (bool)b.X, (bool)a.Y == (bool)b.Y);
    public static Bool2 operator !=(Bool2 a, Bool2 b) => new((bool)a.X != (bool)b.X, (bool)a.Y != (bool)b.Y);
    public override readonly bool Equals(object? obj) => obj is Bool2 other && X == other.X && Y == other.Y;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y);
}

[StructLayout(LayoutKind.Sequential)]
public partial struct Bool3
{
    public Bool X;
    public Bool Y;
    public Bool Z;

    public Bool3(Bool x, Bool y, Bool z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public Bool3(Bool2 xy, Bool z) : this(xy.X, xy.Y, z) { }
    public Bool3(Bool x, Bool2 yz) : this(x, yz.X, yz.Y) { }

    public Bool this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, 2 => Z, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; case 2: Z = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }


    public static Bool3 operator !(Bool3 a) => new(!a.X, !a.Y, !a.Z);
    public static Bool3 operator &(Bool3 a, Bool3 b) => new(a.X & b.X, a.Y & b.Y, a.Z & b.Z);
    public static Bool3 operator |(Bool3 a, Bool3 b) => new(a.X | b.X, a.Y | b.Y, a.Z | b.Z);
    public static Bool3 operator ^(Bool3 a, Bool3 b) => new(a.X ^ b.X, a.Y ^ b.Y, a.Z ^ b.Z);
    public static Bool3 operator ==(Bool3 a, Bool3 b) => new((bool)a.X == (bool)b.X, (bool)a.Y == (bool)b.Y, (bool)a.Z == (bool)b.Z);
    public static Bool3 operator !=(Bool3 a, Bool3 b) => new((bool)a.X != (bool)b.X, (bool)a.Y != (bool)b.Y, (bool)a.Z != (bool)b.Z);
    public override readonly bool Equals(object? obj) => obj is Bool3 other && X == other.X && Y == other.Y && Z == other.Z;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y, Z);
}

[StructLayout(LayoutKind.Sequential)]
public partial struct Bool4
{
    public Bool X;
    public Bool Y;
    public Bool Z;
    public Bool W;

    public Bool4(Bool x, Bool y, Bool z, Bool w)
    {
        X = x;
        Y = y;
        Z = z;
        W = w;
    }

    public Bool4(Bool3 xyz, Bool w) : this(xyz.X, xyz.Y, xyz.Z, w) { }
    public Bool4(Bool x, Bool3 yzw) : this(x, yzw.X, yzw.Y, yzw.Z) { }
    public Bool4(Bool2 xy, Bool2 zw) : this(xy.X, xy.Y, zw.X, zw.Y) { }
    public Bool4(Bool2 xy, Bool z, Bool w) : this(xy.X, xy.Y, z, w) { }
    public Bool4(Bool x, Bool y, Bool2 zw) : this(x, y, zw.X, zw.Y) { }

    public Bool this[int i]
    {
        readonly get => i switch { 0 => X, 1 => Y, 2 => Z, 3 => W, _ => throw new ArgumentOutOfRangeException(nameof(i)) };
        set { switch (i) { case 0: X = value; break; case 1: Y = value; break; case 2: Z = value; break; case 3: W = value; break; default: throw new ArgumentOutOfRangeException(nameof(i)); } }
    }


    public static Bool4 operator !(Bool4 a) => new(!a.X, !a.Y, !a.Z, !a.W);
    public static Bool4 operator &(Bool4 a, Bool4 b) => new(a.X & b.X, a.Y & b.Y, a.Z & b.Z, a.W & b.W);
    public static Bool4 operator |(Bool4 a, Bool4 b) => new(a.X | b.X, a.Y | b.Y, a.Z | b.Z, a.W | b.W);
    public static Bool4 operator ^(Bool4 a, Bool4 b) => new(a.X ^ b.X, a.Y ^ b.Y, a.Z ^ b.Z, a.W ^ b.W);
    public static Bool4 operator ==(Bool4 a, Bool4 b) => new((bool)a.X == (bool)b.X, (bool)a.Y == (bool)b.Y, (bool)a.Z == (bool)b.Z, (bool)a.W == (bool)b.W);
    public static Bool4 operator !=(Bool4 a, Bool4 b) => new((bool)a.X != (bool)b.X, (bool)a.Y != (bool)b.Y, (bool)a.Z != (bool)b.Z, (bool)a.W != (bool)b.W);
    public override readonly bool Equals(object? obj) => obj is Bool4 other && X == other.X && Y == other.Y && Z == other.Z && W == other.W;
    public override readonly int GetHashCode() => HashCode.Combine(X, Y, Z, W);
}
