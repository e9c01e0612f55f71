# Writes the HLSL vector types of the ComputeSharp stand-in (only the used swizzles).
import sys, json, os
HERE = os.path.dirname(os.path.abspath(__file__))
OUT = os.path.join(HERE, '..', 'Vectors.g.cs')
SW = json.load(open(os.path.join(HERE, 'swizzles.json')))  # type -> [names]
types = [('Float2','float',2),('Float3','float',3),('Float4','float',4),
         ('Int2','int',2),('Int3','int',3),('Int4','int',4),
         ('UInt2','uint',2),('UInt3','uint',3),('UInt4','uint',4),
         ('Bool2','Bool',2),('Bool3','Bool',3),('Bool4','Bool',4)]
prefix = {'float':'Float','int':'Int','uint':'UInt','Bool':'Bool'}
C = 'XYZW'
RGBA = {'R':'X','G':'Y','B':'Z','A':'W'}
o = []
w = o.append
w('// Stand-in for the HLSL vector types of ComputeSharp (see the project file): plain structs that')
w('// do their arithmetic on the CPU, component by component, as HLSL does on the GPU.')
w('// Made by gen/vectors.py; gen/swizzles.json lists the swizzles the program uses.')
w('using System.Runtime.InteropServices;')
w('')
w('namespace ComputeSharp;')
w('')
for name, el, n in types:
    comps = C[:n]
    w('[StructLayout(LayoutKind.Sequential)]')
    w(f'public partial struct {name}')
    w('{')
    for c in comps:
        w(f'    public {el} {c};')
    w('')
    args = ', '.join(f'{el} {c.lower()}' for c in comps)
    w(f'    public {name}({args})')
    w('    {')
    for c in comps:
        w(f'        {c} = {c.lower()};')
    w('    }')
    w('')
    # composite constructors
    if name == 'Float4':
        w(f'    public {name}({el} xyzw) : this(xyzw, xyzw, xyzw, xyzw) {{ }}')
    if n == 3:
        w(f'    public {name}({prefix[el]}2 xy, {el} z) : this(xy.X, xy.Y, z) {{ }}')
        w(f'    public {name}({el} x, {prefix[el]}2 yz) : this(x, yz.X, yz.Y) {{ }}')
    if n == 4:
        w(f'    public {name}({prefix[el]}3 xyz, {el} w) : this(xyz.X, xyz.Y, xyz.Z, w) {{ }}')
        w(f'    public {name}({el} x, {prefix[el]}3 yzw) : this(x, yzw.X, yzw.Y, yzw.Z) {{ }}')
        w(f'    public {name}({prefix[el]}2 xy, {prefix[el]}2 zw) : this(xy.X, xy.Y, zw.X, zw.Y) {{ }}')
        w(f'    public {name}({prefix[el]}2 xy, {el} z, {el} w) : this(xy.X, xy.Y, z, w) {{ }}')
        w(f'    public {name}({el} x, {el} y, {prefix[el]}2 zw) : this(x, y, zw.X, zw.Y) {{ }}')
    w('')
    w(f'    public {el} this[int i]')
    w('    {')
    w('        readonly get => i switch { ' + ', '.join(f'{k} => {c}' for k, c in enumerate(comps)) + ', _ => throw new ArgumentOutOfRangeException(nameof(i)) };')
    w('        set { switch (i) { ' + ' '.join(f'case {k}: {c} = value; break;' for k, c in enumerate(comps)) + ' default: throw new ArgumentOutOfRangeException(nameof(i)); } }')
    w('    }')
    w('')
    if el != 'Bool':
        zero = '0' if el != 'float' else '0f'
        one = '1' if el != 'float' else '1f'
        w(f'    public static {name} Zero => default;')
        w(f'    public static {name} One => new(' + ', '.join([one]*n) + ');')
        w('')
    # swizzles
    for s in SW.get(name, []):
        src = ''.join(RGBA.get(ch, ch) for ch in s)
        if len(s) == 1:
            w(f'    public {el} {s} {{ readonly get => {src}; set => {src} = value; }}')
            continue
        t = f'{prefix[el]}{len(s)}'
        get = f'new(' + ', '.join(src) + ')'
        if len(set(src)) == len(src):
            sets = ' '.join(f'{c} = value.{C[k]};' for k, c in enumerate(src))
            w(f'    public {t} {s} {{ readonly get => {get}; set {{ {sets} }} }}')
        else:
            w(f'    public readonly {t} {s} => {get};')
    w('')
    def each(expr):
        return f'new(' + ', '.join(expr.replace('#', c) for c in comps) + ')'
    bn = f'Bool{n}'
    if el == 'Bool':
        w(f'    public static {name} operator !({name} a) => ' + each('!a.#') + ';')
        for op in ['&', '|', '^']:
            w(f'    public static {name} operator {op}({name} a, {name} b) => ' + each(f'a.# {op} b.#') + ';')
        for op in ['==', '!=']:
            w(f'    public static {name} operator {op}({name} a, {name} b) => ' + each(f'(bool)a.# {op} (bool)b.#') + ';')
        w('    public override readonly bool Equals(object? obj) => obj is ' + name + ' other && ' + ' && '.join(f'{c} == other.{c}' for c in comps) + ';')
        w('    public override readonly int GetHashCode() => HashCode.Combine(' + ', '.join(comps) + ');')
        w('}')
        w('')
        continue
    ops = ['+', '-', '*', '/', '%']
    if el != 'float':
        ops += ['&', '|', '^']
    for op in ops:
        w(f'    public static {name} operator {op}({name} a, {name} b) => ' + each(f'a.# {op} b.#') + ';')
        w(f'    public static {name} operator {op}({name} a, {el} b) => ' + each(f'a.# {op} b') + ';')
        w(f'    public static {name} operator {op}({el} a, {name} b) => ' + each(f'a {op} b.#') + ';')
    if el != 'uint':
        w(f'    public static {name} operator -({name} a) => ' + each('-a.#') + ';')
    w(f'    public static {name} operator +({name} a) => a;')
    if el != 'float':
        w(f'    public static {name} operator ~({name} a) => ' + each('~a.#') + ';')
        w(f'    public static {name} operator <<({name} a, int b) => ' + each('a.# << b') + ';')
        w(f'    public static {name} operator >>({name} a, int b) => ' + each('a.# >> b') + ';')
        w(f'    public static {name} operator <<({name} a, {prefix["int"]}{n} b) => ' + each('a.# << b.#') + ';')
        w(f'    public static {name} operator >>({name} a, {prefix["int"]}{n} b) => ' + each('a.# >> b.#') + ';')
        if el == 'uint':
            w(f'    public static {name} operator <<({name} a, {name} b) => ' + each('a.# << (int)b.#') + ';')
            w(f'    public static {name} operator >>({name} a, {name} b) => ' + each('a.# >> (int)b.#') + ';')
    for op in ['<', '>', '<=', '>=', '==', '!=']:
        w(f'    public static {bn} operator {op}({name} a, {name} b) => ' + each(f'a.# {op} b.#') + ';')
        w(f'    public static {bn} operator {op}({name} a, {el} b) => ' + each(f'a.# {op} b') + ';')
    # conversions
    for oel in ['float', 'int', 'uint']:
        if oel == el: continue
        kind = 'implicit' if oel == 'float' else 'explicit'  # HLSL widens integers to float implicitly
        w(f'    public static {kind} operator {prefix[oel]}{n}({name} a) => ' + each(f'({oel})a.#') + ';')
    w(f'    public static explicit operator Bool{n}({name} a) => ' + each(f'a.# != 0') + ';')
    w(f'    public static implicit operator {name}({el} a) => new(' + ', '.join(['a']*n) + ');')
    w('    public override readonly bool Equals(object? obj) => obj is ' + name + ' other && ' + ' && '.join(f'{c} == other.{c}' for c in comps) + ';')
    w('    public override readonly int GetHashCode() => HashCode.Combine(' + ', '.join(comps) + ');')
    w('    public override readonly string ToString() => $"<' + ', '.join('{' + c + '}' for c in comps) + '>";')
    w('}')
    w('')
open(OUT, 'w').write('\n'.join(o))
