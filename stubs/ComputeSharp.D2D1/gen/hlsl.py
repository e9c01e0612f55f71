# Writes the Hlsl intrinsics of the ComputeSharp stand-in (see ../ComputeSharp.D2D1.csproj).
import sys, os
HERE = os.path.dirname(os.path.abspath(__file__))
OUT = os.path.join(HERE, '..', 'Hlsl.g.cs')
o = []; w = o.append
F = ['float', 'Float2', 'Float3', 'Float4']
I = ['int', 'Int2', 'Int3', 'Int4']
U = ['uint', 'UInt2', 'UInt3', 'UInt4']
B = ['Bool', 'Bool2', 'Bool3', 'Bool4']
C = 'XYZW'
def n(k): return k + 1
def ew(k, expr):
    # element-wise: expr uses {c} placeholders for component access suffix
    if k == 0:
        return expr.replace('#', '')
    return 'new(' + ', '.join(expr.replace('#', '.' + C[j]) for j in range(k + 1)) + ')'
w('// Stand-in for ComputeSharp\'s Hlsl intrinsics (see the project file): each does on the CPU the')
w('// arithmetic that the HLSL intrinsic of the same name does on the GPU, component by component.')
w('// Made by gen/hlsl.py.')
w('using System.Runtime.CompilerServices;')
w('')
w('namespace ComputeSharp;')
w('')
w('public static partial class Hlsl')
w('{')
unary = {
 'Abs': 'MathF.Abs(x#)', 'Floor': 'MathF.Floor(x#)', 'Ceil': 'MathF.Ceiling(x#)', 'Round': 'MathF.Round(x#)',
 'Frac': '(x# - MathF.Floor(x#))', 'Trunc': 'MathF.Truncate(x#)', 'Saturate': 'Math.Clamp(x#, 0f, 1f)',
 'Sin': 'MathF.Sin(x#)', 'Cos': 'MathF.Cos(x#)', 'Tan': 'MathF.Tan(x#)', 'Asin': 'MathF.Asin(x#)', 'Acos': 'MathF.Acos(x#)',
 'Atan': 'MathF.Atan(x#)', 'Sinh': 'MathF.Sinh(x#)', 'Tanh': 'MathF.Tanh(x#)',
 'Exp': 'MathF.Exp(x#)', 'Exp2': 'MathF.Pow(2f, x#)', 'Log': 'MathF.Log(x#)', 'Log2': 'MathF.Log2(x#)', 'Log10': 'MathF.Log10(x#)',
 'Sqrt': 'MathF.Sqrt(x#)', 'Rsqrt': '(1f / MathF.Sqrt(x#))', 'Rcp': '(1f / x#)',
 'Radians': '(x# * (MathF.PI / 180f))', 'Degrees': '(x# * (180f / MathF.PI))',
}
for name, e in unary.items():
    for k, t in enumerate(F):
        w(f'    public static {t} {name}({t} x) => {ew(k, e)};')
    w('')
for k, t in enumerate(I):
    w(f'    public static {t} Abs({t} x) => {ew(k, "Math.Abs(x#)")};')
for k, t in enumerate(F):
    w(f'    public static {I[k]} Sign({t} x) => {ew(k, "Math.Sign(x#)")};')
for k, t in enumerate(I):
    w(f'    public static {t} Sign({t} x) => {ew(k, "Math.Sign(x#)")};')
w('')
binary = {
 'Min': 'MathF.Min(x#, y#)', 'Max': 'MathF.Max(x#, y#)', 'Pow': 'MathF.Pow(x#, y#)', 'Atan2': 'MathF.Atan2(y#, x#)',
 'Fmod': '(x# % y#)', 'Step': '(y# >= x# ? 1f : 0f)', 'Ldexp': '(x# * MathF.Pow(2f, y#))',
}
for name, e in binary.items():
    for k, t in enumerate(F):
        w(f'    public static {t} {name}({t} {"y" if name=="Atan2" else "x"}, {t} {"x" if name=="Atan2" else "y"}) => {ew(k, e)};')
    w('')
for T in (I, U):
    for k, t in enumerate(T):
        w(f'    public static {t} Min({t} x, {t} y) => {ew(k, "Math.Min(x#, y#)")};')
        w(f'    public static {t} Max({t} x, {t} y) => {ew(k, "Math.Max(x#, y#)")};')
        w(f'    public static {t} Clamp({t} x, {t} min, {t} max) => {ew(k, "Math.Min(Math.Max(x#, min#), max#)")};')
w('')
for k, t in enumerate(F):
    w(f'    public static {t} Lerp({t} x, {t} y, {t} s) => {ew(k, "(x# + s# * (y# - x#))")};')
    w(f'    public static {t} Clamp({t} x, {t} min, {t} max) => {ew(k, "MathF.Min(MathF.Max(x#, min#), max#)")};')
    w(f'    public static {t} Mad({t} m, {t} a, {t} b) => {ew(k, "(m# * a# + b#)")};')
    w(f'    public static {t} SmoothStep({t} min, {t} max, {t} x) => {ew(k, "SmoothStep1(min#, max#, x#)")};')
    w(f'    public static {t} BoolToFloat({B[k]} x) => {ew(k, "(x# ? 1f : 0f)")};')
    w(f'    public static {t} AsFloat({I[k]} x) => {ew(k, "BitConverter.Int32BitsToSingle(x#)")};')
    w(f'    public static {t} AsFloat({U[k]} x) => {ew(k, "BitConverter.UInt32BitsToSingle(x#)")};')
    w(f'    public static {I[k]} AsInt({t} x) => {ew(k, "BitConverter.SingleToInt32Bits(x#)")};')
    w(f'    public static {I[k]} AsInt({U[k]} x) => {ew(k, "unchecked((int)x#)")};')
    w(f'    public static {U[k]} AsUInt({t} x) => {ew(k, "BitConverter.SingleToUInt32Bits(x#)")};')
    w(f'    public static {U[k]} AsUInt({I[k]} x) => {ew(k, "unchecked((uint)x#)")};')
    w(f'    public static {t} Float16ToFloat32({U[k]} x) => {ew(k, "(float)BitConverter.UInt16BitsToHalf(unchecked((ushort)x#))")};')
    w(f'    public static {t} Frexp({t} x, out {t} exp) {{ Unsafe.SkipInit(out exp); ' + ('return Frexp1(x, out exp);' if k == 0 else ' '.join(f'float m{c} = Frexp1(x.{c}, out exp.{c});' for c in C[:k+1]) + ' return new(' + ', '.join('m' + c for c in C[:k+1]) + ');') + ' }')
    w(f'    public static {t} Modf({t} x, out {t} ip) {{ ip = Trunc(x); return x - ip; }}')
    w(f'    public static void SinCos({t} x, out {t} s, out {t} c) {{ s = Sin(x); c = Cos(x); }}')
    if k > 0:
        w(f'    public static float Dot({t} x, {t} y) => ' + ' + '.join(f'x.{c} * y.{c}' for c in C[:k+1]) + ';')
        w(f'    public static float Length({t} x) => MathF.Sqrt(Dot(x, x));')
        w(f'    public static float Distance({t} x, {t} y) => Length(y - x);')
        w(f'    public static {t} Normalize({t} x) => x / Length(x);')
        w(f'    public static {t} Reflect({t} i, {t} n) => i - 2f * Dot(n, i) * n;')
        w(f'    public static {t} FaceForward({t} n, {t} i, {t} ng) => Dot(i, ng) < 0f ? n : -n;')
        w(f'    public static {t} Lerp({t} x, {t} y, float s) => x + s * (y - x);')
        w(f'    public static bool All({B[k]} x) => ' + ' && '.join(f'x.{c}' for c in C[:k+1]) + ';')
        w(f'    public static bool All({t} x) => ' + ' && '.join(f'x.{c} != 0f' for c in C[:k+1]) + ';')
    w('')
w('    public static Float3 Cross(Float3 x, Float3 y) => new(x.Y * y.Z - x.Z * y.Y, x.Z * y.X - x.X * y.Z, x.X * y.Y - x.Y * y.X);')
w('')
w('    private static float SmoothStep1(float min, float max, float x)')
w('    {')
w('        float t = Math.Clamp((x - min) / (max - min), 0f, 1f);')
w('        return t * t * (3f - 2f * t);')
w('    }')
w('')
w('    // The mantissa in [0.5, 1) and the exponent, with x = mantissa * 2^exponent (0 gives 0 and 0).')
w('    private static float Frexp1(float x, out float exp)')
w('    {')
w('        if (x == 0f || !float.IsFinite(x))')
w('        {')
w('            exp = 0f;')
w('            return x;')
w('        }')
w('        int e = MathF.ILogB(x) + 1;')
w('        exp = e;')
w('        return MathF.ScaleB(x, -e);')
w('    }')
w('')
# derivatives: GPU only
for name in ['DerivativeOfDx','DerivativeOfDxCoarse','DerivativeOfDxFine','DerivativeOfDy','DerivativeOfDyCoarse','DerivativeOfDyFine','Fwidth']:
    pass
w('}')
open(OUT, 'w').write('\n'.join(o))
