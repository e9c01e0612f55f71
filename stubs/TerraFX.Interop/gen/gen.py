"""Writes the generated part of the TerraFX.Interop stand-in: only the names that the program's
files use (and what those names need), with slot orders, IIDs, layouts and values taken from the
Windows SDK headers read by parse.py.

usage: python3 gen.py <db.pkl> <repo root> <output dir>"""
import glob, os, pickle, re, sys, collections

db = pickle.load(open(sys.argv[1], 'rb'))
repo, outdir = sys.argv[2], sys.argv[3]

# ---------------------------------------------------------------- names the files use
ids = collections.Counter()
qual = collections.defaultdict(set)      # NAME -> classes it is qualified with (X.NAME)
bare_imports = collections.defaultdict(set)
bare_import_sets = collections.defaultdict(set)   # NAME -> the using-static sets of each file that uses it bare
class_qualified = set()   # names written Windows.NAME or DirectX.NAME
winrt_used = set()   # NAME -> union of the using-static classes of the files that use it bare
for f in sorted(glob.glob(os.path.join(repo, '0*/src/**/*.cs'), recursive=True)):
    s = open(f, encoding='utf-8', errors='replace').read()
    if 'TerraFX' not in s and '005_' not in f:
        continue
    s = re.sub(r'//[^\n]*', '', s)
    for t in re.findall(r'[A-Za-z_]\w*', s):
        ids[t] += 1
    for a, b in re.findall(r'\b(\w+)\s*\.\s*([A-Z_][A-Za-z0-9_]*)\b', s):
        qual[b].add(a)
    class_qualified.update(re.findall(r'(?=\b(?:Windows|DirectX)\s*\.\s*([A-Z_][A-Za-z0-9_]*)\b)', s))
    winrt_used.update(re.findall(r'TerraFX\.Interop\.WinRT\.(\w+)', s))
    if re.search(r'using TerraFX\.Interop\.WinRT\s*;', s):
        winrt_used.update(re.findall(r'[A-Za-z_]\w*', s))
    imps = set(re.findall(r'using static TerraFX\.Interop\.\w+\.(\w+)\s*;', s))
    for b in set(re.findall(r'(?<![\w.])([A-Z][A-Z0-9_]+)\b', s)):
        bare_imports[b] |= imps | {'(bare)'}
        bare_import_sets[b].add(frozenset(imps))

static_imports = collections.Counter()
for f in sorted(glob.glob(os.path.join(repo, '0*/src/**/*.cs'), recursive=True)):
    for ns_, cls_ in re.findall(r'using static TerraFX\.Interop\.(Windows|DirectX)\.(\w+);', open(f, encoding='utf-8', errors='replace').read()):
        static_imports[(ns_, cls_)] += 1
static_class_ns = {}
for (ns_, cls_), cnt in static_imports.most_common():
    static_class_ns.setdefault(cls_, ns_)

DX_HEADERS = re.compile(r'^(d2d1|d2dbasetypes|dcommon|dwrite|dcomp|dxgi|d3d11|d3dcommon|d2derr|dxgidebug|directxmath)')
WINRT_HEADERS = re.compile(r'^(windows\.ui\.composition\.|inspectable)')

def ns_of_header(h):
    if WINRT_HEADERS.match(h): return 'WinRT'
    return 'DirectX' if DX_HEADERS.match(h) else 'Windows'

PRIM = {
    'void': 'void', 'BOOLEAN': 'byte', 'BYTE': 'byte', 'UINT8': 'byte', 'UCHAR': 'byte', 'byte': 'byte', 'uint8_t': 'byte',
    'CHAR': 'sbyte', 'char': 'sbyte', 'INT8': 'sbyte', 'WCHAR': 'char', 'wchar_t': 'char', 'OLECHAR': 'char',
    'SHORT': 'short', 'INT16': 'short', 'short': 'short', 'USHORT': 'ushort', 'UINT16': 'ushort', 'WORD': 'ushort',
    'INT': 'int', 'INT32': 'int', 'LONG': 'int', 'int': 'int', 'long': 'int', 'LONG32': 'int', 'int32_t': 'int',
    'UINT': 'uint', 'UINT32': 'uint', 'ULONG': 'uint', 'DWORD': 'uint', 'ULONG32': 'uint', 'DWORD32': 'uint', 'uint32_t': 'uint',
    'COLORREF': 'uint', 'LCID': 'uint', 'PROPID': 'uint', 'ATOM': 'ushort', 'VARTYPE': 'ushort', 'LANGID': 'ushort',
    'INT64': 'long', 'LONGLONG': 'long', 'LONG64': 'long', '__int64': 'long', 'int64_t': 'long',
    'UINT64': 'ulong', 'ULONGLONG': 'ulong', 'DWORD64': 'ulong', 'ULONG64': 'ulong', 'uint64_t': 'ulong',
    'FLOAT': 'float', 'float': 'float', 'DOUBLE': 'double', 'double': 'double', 'DATE': 'double',
    'SIZE_T': 'nuint', 'UINT_PTR': 'nuint', 'ULONG_PTR': 'nuint', 'DWORD_PTR': 'nuint', 'size_t': 'nuint',
    'INT_PTR': 'nint', 'LONG_PTR': 'nint', 'SSIZE_T': 'nint',
    'GUID': 'Guid', 'IID': 'Guid', 'CLSID': 'Guid', 'FMTID': 'Guid', '_GUID': 'Guid', 'UINT16_t': 'ushort',
    'HRESULT': 'HRESULT', 'BOOL': 'BOOL', 'LPARAM': 'LPARAM', 'WPARAM': 'WPARAM', 'LRESULT': 'LRESULT',
    'BSTR': 'char*', 'LPOLESTR': 'char*', 'LPCOLESTR': 'char*', 'LPWSTR': 'char*', 'LPCWSTR': 'char*', 'PWSTR': 'char*', 'PCWSTR': 'char*',
    'LPSTR': 'sbyte*', 'LPCSTR': 'sbyte*', 'PSTR': 'sbyte*', 'PCSTR': 'sbyte*', 'LPVOID': 'void*', 'LPCVOID': 'void*', 'PVOID': 'void*',
    'D3DCOLORVALUE': 'DXGI_RGBA', '_D3DCOLORVALUE': 'DXGI_RGBA', 'D2D_COLOR_F': 'DXGI_RGBA', 'D2D1_COLOR_F': 'DXGI_RGBA', 'DWRITE_COLOR_F': 'DXGI_RGBA',
    'REFIID': 'Guid*', 'REFGUID': 'Guid*', 'REFCLSID': 'Guid*', 'REFFMTID': 'Guid*', 'REFPROPVARIANT': 'PROPVARIANT*',
    'REFPROPERTYKEY': 'PROPERTYKEY*', 'HGLOBAL': 'HGLOBAL', 'HLOCAL': 'HLOCAL', 'HANDLE': 'HANDLE', 'HGDIOBJ': 'HGDIOBJ', 'HMODULE': 'HMODULE',
    'HINSTANCE': 'HINSTANCE', 'HKEY': 'HKEY', 'PROPVARIANT': 'PROPVARIANT', 'LARGE_INTEGER': 'LARGE_INTEGER', 'ULARGE_INTEGER': 'ULARGE_INTEGER',
    'DXGI_RGBA': 'DXGI_RGBA', 'HTHEME': 'HTHEME', 'HPROFILE': 'HPROFILE', 'HTRANSFORM': 'HTRANSFORM', 'HPOWERNOTIFY': 'HPOWERNOTIFY', 'HPAINTBUFFER': 'HPAINTBUFFER',
    'HCURSOR': 'HCURSOR', 'FARPROC': 'void*', 'LPUNKNOWN': 'IUnknown*', 'LPSTREAM': 'IStream*', 'SNB': 'char**',
    'PROPERTYKEY': 'PROPERTYKEY', 'VARIANT_BOOL': 'short', 'SCODE': 'int', 'CLIPFORMAT': 'ushort', 'HMETAFILEPICT': 'void*',
    'DPI_AWARENESS_CONTEXT': 'DPI_AWARENESS_CONTEXT', 'LPRECT': 'RECT*', 'LPCRECT': 'RECT*', 'LPPOINT': 'POINT*', 'LPSIZE': 'SIZE*',
    'D2D1_POINT_2L': 'POINT', 'D2D_POINT_2L': 'POINT', 'D2D1_RECT_L': 'RECT', 'D2D_RECT_L': 'RECT', 'LPLOGFONTW': 'LOGFONTW*',
    'HMONITOR': 'HMONITOR', 'HWND': 'HWND', 'HDC': 'HDC', 'HBITMAP': 'HBITMAP', 'HICON': 'HICON', 'HBRUSH': 'HBRUSH', 'HPALETTE': 'HPALETTE',
    'HFONT': 'HFONT', 'HRGN': 'HRGN', 'HPEN': 'HPEN', 'HMENU': 'HMENU', 'HENHMETAFILE': 'HENHMETAFILE', 'HMETAFILE': 'HMETAFILE',
    'PDWORD': 'uint*', 'LPDWORD': 'uint*', 'LPCITEMIDLIST': 'ITEMIDLIST*', 'PCIDLIST_ABSOLUTE': 'ITEMIDLIST*', 'PIDLIST_ABSOLUTE': 'ITEMIDLIST*', 'PCUITEMID_CHILD': 'ITEMIDLIST*',
    'BLENDFUNCTION': 'BLENDFUNCTION', 'LSTATUS': 'int', 'PTAGTYPE': 'uint*', 'TAGTYPE': 'uint', 'VARIANT': 'VARIANT', 'VARIANTARG': 'VARIANT', 'MMRESULT': 'uint', 'HRSRC': 'HRSRC', 'HHOOK': 'HHOOK', 'HACCEL': 'HACCEL',
}
RENAMED = {'RTL_CRITICAL_SECTION': 'CRITICAL_SECTION', 'RTL_CONDITION_VARIABLE': 'CONDITION_VARIABLE', 'RTL_SRWLOCK': 'SRWLOCK'}
HANDLE_TYPES = set(db['handles']) | {'HANDLE', 'HGDIOBJ', 'HGLOBAL', 'HLOCAL', 'HMODULE', 'HINSTANCE', 'HKEY', 'HTHEME', 'HPROFILE',
                                     'HPAINTBUFFER', 'HCURSOR', 'DPI_AWARENESS_CONTEXT', 'HRSRC', 'HTRANSFORM', 'HPOWERNOTIFY'}
SPECIAL = {'HRESULT', 'BOOL', 'LPARAM', 'WPARAM', 'LRESULT', 'PROPVARIANT', 'LARGE_INTEGER', 'ULARGE_INTEGER', 'DXGI_RGBA'}
HAND_WRITTEN = SPECIAL | HANDLE_TYPES | {'Guid', 'VARIANT', 'GUID', 'IID', 'CLSID', 'BLOB'}

def iface_known(n):
    return n in db['midlvtbl'] or n in db['cppvtbl']

warnings = set()
handles_used = set()

def resolve(name, ptr=0, depth=0):
    """C type name + pointer count -> C# type string."""
    if name in RENAMED:
        need(name)
        return RENAMED[name] + '*' * ptr
    if name in PRIM:
        t = PRIM[name]
        if t in HANDLE_TYPES: handles_used.add(t)
        if t.rstrip('*') in kind_of and t.rstrip('*') not in HAND_WRITTEN: need(t.rstrip('*'))
        return t + '*' * ptr
    if name in HANDLE_TYPES:
        handles_used.add(name)
        return name + '*' * ptr
    if iface_known(name) or name in db['enums'] or name in db['structs']:
        need(name)
        return name + '*' * ptr
    if name in db['typedefs'] and depth < 20:
        src, p, _ = db['typedefs'][name]
        src = src.replace('__RPC_string', '').replace('FAR', '').strip().split()[-1] if src.strip() else src
        return resolve(src, ptr + p, depth + 1)
    if name.startswith('REF') and name in db['defines']:
        v = db['defines'][name][0]
        m = re.match(r'const\s+(\w+)\s*&', v)
        if m: return resolve(m.group(1), ptr + 1, depth + 1)
    if name.startswith(('PFN', 'LPFN', 'PD2D1_', 'WNDPROC', 'DLGPROC', 'HOOKPROC', 'TIMERPROC', 'PTHREAD', 'LPTHREAD')):
        return 'void*' + '*' * ptr
    warnings.add(name)
    return 'void*' + '*' * ptr if ptr else 'nint'

# ---------------------------------------------------------------- what to emit
wanted = collections.OrderedDict()
queue = []

def need(name):
    if name in HAND_WRITTEN or name in wanted:
        return
    wanted[name] = True
    queue.append(name)

kind_of = {}
for n in list(db['midlvtbl']) + list(db['cppvtbl']): kind_of[n] = 'iface'
for n in db['enums']: kind_of.setdefault(n, 'enum')
for n in db['structs']: kind_of.setdefault(n, 'struct')

def header_of(name):
    k = kind_of.get(name)
    if k == 'iface':
        return db['iid'].get(name, ('', 'unknwnbase.h'))[1]
    if k == 'enum': return db['enums'][name][2]
    if k == 'struct': return db['structs'][name][2]
    return 'windows.h'

for _src, _dst in RENAMED.items():
    if _dst in ids: need(_src)
for n in ('IUnknown', 'IStream'):
    pass
declared = set()
for f in sorted(glob.glob(os.path.join(repo, '0*/src/**/*.cs'), recursive=True)):
    if '005_' in f or f.endswith(('PinvokeStructs.cs', 'DirectWrite/x64.cs')): continue
    s = open(f, encoding='utf-8', errors='replace').read()
    declared.update(re.findall(r'\b(?:class|struct|enum|interface|record|delegate\s+\w+)\s+(\w+)', s))
SKIP_SEED = {'IServiceProvider'}   # System.IServiceProvider is what the files mean
for n in ids:
    if ns_of_header(header_of(n)) == 'WinRT' and n not in winrt_used:
        continue
    if n in kind_of and n not in HAND_WRITTEN and n not in SKIP_SEED and (n not in declared or re.match(r'^[A-Z0-9_]+$', n) or (n in db['iid'] and n[0] == 'I')) and re.search(r'[A-Z]', n) and not header_of(n).startswith(('windowsnumerics', 'gdiplus', 'strmif', 'cloneviewhelper', 'd2d1helper')) and (kind_of[n] != 'iface' or (n in db['iid'] and n[0] == 'I')):
        need(n)
        if not re.match(r'^[A-Z0-9_]+$', n) and not (n in db['iid'] and n[0] == 'I'):
            sys.stderr.write('seed? %s %s\n' % (n, header_of(n)))

# ---------------------------------------------------------------- interfaces
def slots_of(name):
    """[(name, ret, params, fieldname)] in vtable order."""
    if name in db['midlvtbl']:
        res = []
        for (nm, ret, params, _) in db['midlvtbl'][name]:
            if ret and ret[1] == 1 and params and params[-1] and params[-1][2] == 'RetVal':
                ret = (ret[0], 0, '__r', []); params = params[:-1]
            res.append((nm, ret, params))
        return res
    if name in db['cppvtbl']:
        b = db['base'].get(name)
        res = slots_of(b) if b and b != name else []
        own = db['cppvtbl'][name]
        order, groups = [], collections.OrderedDict()
        for m in own:
            groups.setdefault(m[0], []).append(m)
        for nm, ms in groups.items():
            for m in reversed(ms):
                res.append((m[0], m[1], m[2]))
        return res
    if name == 'IUnknown':
        return [('QueryInterface', ('HRESULT', 0, '__r', []), [('REFIID', 0, 'riid', []), ('void', 2, 'ppvObject', [])]),
                ('AddRef', ('ULONG', 0, '__r', []), []), ('Release', ('ULONG', 0, '__r', []), [])]
    return []

KW = {'object', 'string', 'base', 'params', 'ref', 'out', 'in', 'lock', 'event', 'operator', 'checked', 'fixed', 'internal',
      'public', 'private', 'class', 'namespace', 'delegate', 'default', 'this', 'is', 'as', 'new', 'char', 'int', 'float',
      'uint', 'long', 'short', 'byte', 'var', 'value', 'return', 'void', 'bool', 'const', 'static', 'switch', 'case', 'break', 'continue'}

def pname(n, i):
    if not n: return 'param%d' % i
    return '@' + n if n in KW else n

def ctype(decl):
    if decl is None: return 'nint'
    t, ptr, _, arrays = decl
    ptr += len(arrays)
    return resolve(t, ptr)

def ret_abi(t):
    return 'int' if t in ('HRESULT', 'BOOL') else t

def base_chain(name):
    chain, b = [], db['base'].get(name)
    while b:
        chain.append(b)
        b = db['base'].get(b)
    return chain

def guid_bytes(g):
    g = g.replace('-', '')
    d1, d2, d3, rest = g[0:8], g[8:12], g[12:16], g[16:]
    b = list(bytes.fromhex(d1)[::-1]) + list(bytes.fromhex(d2)[::-1]) + list(bytes.fromhex(d3)[::-1]) + list(bytes.fromhex(rest))
    return ', '.join('0x%02X' % x for x in b)

def guid_from_define(vals):
    def num(v):
        v = re.sub(r'[uUlL]+$', '', v.strip())
        return int(v, 0)
    l, w1, w2 = num(vals[0]), num(vals[1]), num(vals[2])
    bs = [num(v) for v in vals[3:]]
    b = list(l.to_bytes(4, 'little')) + list(w1.to_bytes(2, 'little')) + list(w2.to_bytes(2, 'little')) + bs
    return ', '.join('0x%02X' % x for x in b)

iid_entries = {}   # ns -> [(name, bytes)]

def emit_iface(name):
    slots = slots_of(name)
    base = db['base'].get(name)
    guid = db['iid'].get(name, (None,))[0]
    out = []
    chain = base_chain(name)
    out.append('/// <summary>The <c>%s</c> COM interface (%s).</summary>' % (name, header_of(name)))
    out.append('[Guid("%s")]' % guid if guid else '')
    if chain:
        out.append('[NativeInheritance("%s")]' % chain[0])
    out.append('public unsafe partial struct %s : %s.Interface, INativeGuid' % (name, name))
    out.append('{')
    if guid:
        out.append('    static Guid* INativeGuid.NativeGuid => (Guid*)Unsafe.AsPointer(ref Unsafe.AsRef(in IID_%s));' % name)
        iid_entries.setdefault(ns_of(name), []).append((name, guid_bytes(guid)))
    out.append('')
    out.append('    public void** lpVtbl;')
    used_names = set()
    seen = collections.Counter()
    iface_methods = []
    vtbl_fields = []
    for i, (nm, ret, params) in enumerate(slots):
        fname = nm if seen[nm] == 0 else '%s%d' % (nm, seen[nm])
        seen[nm] += 1
        used = nm in ids or nm in ('QueryInterface', 'AddRef', 'Release')
        if not used:
            vtbl_fields.append('        public void* %s;' % fname)
            continue
        rt = ctype(ret) if ret else 'void'
        ps = [(ctype(p), pname(p[2] if p else None, j)) for j, p in enumerate(params)]
        sig_types = ', '.join([name + '*'] + [t for t, _ in ps] + [ret_abi(rt)])
        args = ', '.join(['(%s*)Unsafe.AsPointer(ref this)' % name] + [n for _, n in ps])
        decl = ', '.join('%s %s' % (t, n) for t, n in ps)
        call = '((delegate* unmanaged[MemberFunction]<%s>)(lpVtbl[%d]))(%s)' % (sig_types, i, args)
        if rt == 'void':
            body = call + ';'
        elif rt in ('HRESULT', 'BOOL'):
            body = 'return (%s)%s;' % (rt, call) if rt == 'HRESULT' else 'return %s;' % call
        else:
            body = 'return ' + call + ';'
        out.append('')
        out.append('    [VtblIndex(%d)]' % i)
        out.append('    [MethodImpl(MethodImplOptions.AggressiveInlining)]')
        out.append('    public %s %s(%s)' % (rt, nm, decl))
        out.append('    {')
        out.append('        ' + body)
        out.append('    }')
        mine = i >= len(slots_of(base)) if base else True
        if mine:
            iface_methods.append('        [VtblIndex(%d)]\n        %s %s(%s);' % (i, rt, nm, decl))
        vt = ', '.join(['TSelf*'] + [t for t, _ in ps] + [ret_abi(rt)])
        vtbl_fields.append('        [NativeTypeName("%s")]\n        public delegate* unmanaged[MemberFunction]<%s> %s;' % (nm, vt, fname))
    out.append('')
    out.append('    public interface Interface%s' % (' : %s.Interface' % base if base else ''))
    out.append('    {')
    out.append('\n\n'.join(iface_methods))
    out.append('    }')
    out.append('')
    out.append('    public partial struct Vtbl<TSelf>')
    out.append('        where TSelf : unmanaged, Interface')
    out.append('    {')
    out.append('\n\n'.join(vtbl_fields))
    out.append('    }')
    out.append('}')
    if base: need(base)
    return '\n'.join(x for x in out if x != '' or True)

# ---------------------------------------------------------------- enums
def c_int(expr, env):
    e = expr.strip()
    e = re.sub(r'\(\s*(?:UINT32|UINT|INT|DWORD|LONG|ULONG|int|unsigned int|INT32|HRESULT|SCODE|WORD|BYTE|USHORT)\s*\)', '', e)
    e = re.sub(r'\b(0[xX][0-9A-Fa-f]+|\d+)[uUlL]+\b', r'\1', e)
    m = re.match(r'DWRITE_MAKE_OPENTYPE_TAG\s*\(\s*\'(.)\'\s*,\s*\'(.)\'\s*,\s*\'(.)\'\s*,\s*\'(.)\'\s*\)', e)
    if m:
        a, b, c, d = (ord(x) for x in m.groups())
        return a | (b << 8) | (c << 16) | (d << 24)
    m = re.match(r'DWRITE_MAKE_FONT_AXIS_TAG\s*\(\s*\'(.)\'\s*,\s*\'(.)\'\s*,\s*\'(.)\'\s*,\s*\'(.)\'\s*\)', e)
    if m:
        a, b, c, d = (ord(x) for x in m.groups())
        return a | (b << 8) | (c << 16) | (d << 24)
    def sub(mm):
        n = mm.group(0)
        if n in env: return '(%d)' % env[n]
        if n in member_enum and member_enum[n] not in enum_stack:
            enum_stack.add(member_enum[n])
            try:
                vv = dict(enum_values(member_enum[n])[0])
            finally:
                enum_stack.discard(member_enum[n])
            if n in vv: return '(%d)' % vv[n]
        if n in db['defines']:
            v = c_int(db['defines'][n][0], env)
            if v is not None: return '(%d)' % v
        raise KeyError(n)
    try:
        e = re.sub(r'\b[A-Za-z_]\w*\b', sub, e)
        e = e.replace('/', '//')
        if re.search(r'[^0-9xXa-fA-F\s\(\)\|\&\<\>\+\-\*\~\^/]', e): return None
        return int(eval(e))
    except Exception:
        return None

all_enum_vals = {}
member_enum = {}
for _en, (_ms, _u, _h) in db['enums'].items():
    for _mn, _ in _ms:
        member_enum.setdefault(_mn, _en)
enum_stack = set()

def enum_values(name):
    members, utype, _ = db['enums'][name]
    env, vals, cur = dict(all_enum_vals), [], -1
    for mn, expr in members:
        if expr is None:
            cur += 1
        else:
            v = c_int(expr, env)
            if v is None:
                if name not in enum_stack: warnings.add('enum ' + name + '.' + mn)
                continue
            cur = v
        env[mn] = cur
        vals.append((mn, cur))
    return vals, utype

def emit_enum(name):
    vals, utype = enum_values(name)
    unsigned = utype in ('UINT32', 'UINT', 'DWORD', 'ULONG') or any(v > 0x7fffffff for _, v in vals)
    if utype in ('UINT8', 'BYTE'): ut = 'byte'
    elif utype in ('UINT16', 'USHORT'): ut = 'ushort'
    else: ut = 'uint' if unsigned else 'int'
    out = ['/// <summary>The <c>%s</c> enumeration (%s).</summary>' % (RENAMED.get(name, name), header_of(name))]
    out.append('public enum %s%s' % (RENAMED.get(name, name), '' if ut == 'int' else ' : ' + ut))
    out.append('{')
    for mn, v in vals:
        if ut == 'int':
            v = v & 0xffffffff
            if v > 0x7fffffff: v -= 1 << 32
            lit = str(v)
        else:
            v = v & ((1 << 32) - 1)
            lit = '0x%08X' % v if v > 0xffff else str(v)
        out.append('    %s = %s,' % (mn, lit))
    out.append('}')
    return '\n'.join(out)

# ---------------------------------------------------------------- structs
PRIM_CS = {'byte', 'sbyte', 'char', 'short', 'ushort', 'int', 'uint', 'long', 'ulong', 'float', 'double', 'nint', 'nuint'}
# Structs whose arrays of primitives the files index outside unsafe code: those arrays become
# inline arrays (as arrays of structs always are) instead of fixed buffers.
INLINE_ARRAY_STRUCTS = {'PROFILEHEADER'}

def split_members(body):
    """-> list of member strings at depth 0, keeping nested { } blocks with their declarator."""
    items, cur, depth = [], '', 0
    for ch in body:
        cur += ch
        if ch == '{': depth += 1
        elif ch == '}': depth -= 1
        elif ch == ';' and depth == 0:
            items.append(cur[:-1].strip()); cur = ''
    return [i for i in items if i]

def array_len(exprs):
    n = 1
    for e in exprs:
        v = c_int(e, {})
        if v is None:
            warnings.add('array ' + e); v = 1
        n *= v
    return n

class StructEmitter:
    def __init__(self):
        self.lines = []

    def emit(self, kind, name, body, indent, nested_name=None):
        pad = ' ' * indent
        out = []
        layout = '[StructLayout(LayoutKind.Explicit)]' if kind == 'union' else ''
        fields, props, nested = [], [], []
        anon_count = [0]
        bf, bfnames, bitprops = [], [], []
        for item in split_members(body):
            item = item.strip()
            m = re.match(r'^(struct|union)\s*(\w+)?\s*\{(.*)\}\s*([\w\s,\*\[\]]*)$', item, flags=re.S)
            if m:
                nk, inner, decl = m.group(1), m.group(3), m.group(4).strip()
                anonymous = not decl or decl in ('DUMMYSTRUCTNAME', 'DUMMYUNIONNAME', 'DUMMYSTRUCTNAME2', 'DUMMYUNIONNAME2', 'DUMMYSTRUCTNAME3', 'DUMMYUNIONNAME3', 'DUMMYSTRUCTNAME4', 'DUMMYSTRUCTNAME5')
                if anonymous:
                    anon_count[0] += 1
                    fname = 'Anonymous' if anon_count[0] == 1 else 'Anonymous%d' % anon_count[0]
                else:
                    fname = decl
                tname = '_%s_e__%s' % (fname, 'Union' if nk == 'union' else 'Struct')
                sub = StructEmitter()
                sub_members = sub.emit(nk, tname, inner, indent + 4)
                nested.append(sub.text)
                fields.append((tname, fname))
                if anonymous:
                    for (mt, mn, path) in sub_members:
                        props.append((mt, mn, fname + '.' + path))
                continue
            m = re.match(r'^(.*?)(\b\w+\s*(?:\[[^\]]*\]\s*)*(?::\s*\d+)?\s*(?:,\s*\**\s*\w+\s*(?:\[[^\]]*\]\s*)*(?::\s*\d+)?)*)$', item, flags=re.S)
            # simple: TYPE decl, decl;
            first = re.match(r'^([\w\s\*]+?)\s*(\**\s*\w+\s*(?:\[[^\]]*\]\s*)*(?::\s*\w+)?)\s*((?:,\s*\**\s*\w+\s*(?:\[[^\]]*\]\s*)*(?::\s*\w+)?\s*)*)$', item, flags=re.S)
            if not first:
                # function pointer field
                fm = re.search(r'\(\s*\w*\s*\*\s*(\w+)\s*\)\s*\(', item)
                if fm:
                    fields.append(('void*', fm.group(1)))
                else:
                    warnings.add('field ' + name + ': ' + item[:60])
                continue
            tbase = first.group(1)
            decls = [first.group(2)] + [d.strip()[1:] for d in re.findall(r',[^,]*', first.group(3))]
            for d in decls:
                d = d.strip()
                ptr = d.count('*') + tbase.count('*')
                nm = re.search(r'\w+', d).group(0)
                arrays = re.findall(r'\[([^\]]*)\]', d)
                bits = re.search(r':\s*(\w+)', d)
                pd = parse_decl_simple(tbase.replace('*', ''))
                t = resolve(pd, ptr)
                if bits:
                    width = int(bits.group(1)); size = {'byte': 8, 'sbyte': 8, 'ushort': 16, 'short': 16}.get(t, 32)
                    if not bf or bf[0] != t or bf[2] + width > size:
                        bf[:] = [t, '_bitfield%d' % (len(bfnames) + 1), 0]
                        bfnames.append(bf[1]); fields.append((t, bf[1]))
                    mask = (1 << width) - 1
                    bitprops.append('%s    public %s %s\n%s    {\n%s        readonly get => unchecked((%s)(((uint)%s >> %d) & 0x%Xu));\n%s        set => %s = unchecked((%s)(((uint)%s & ~(0x%Xu << %d)) | (((uint)value & 0x%Xu) << %d)));\n%s    }'
                                    % (pad, t, nm, pad, pad, t, bf[1], bf[2], mask, pad, bf[1], t, bf[1], mask, bf[2], mask, bf[2], pad))
                    bf[2] += width
                    continue
                bf[:] = []
                if arrays:
                    n = array_len(arrays)
                    if t in PRIM_CS and name not in INLINE_ARRAY_STRUCTS:
                        fields.append(('fixed ' + t, '%s[%d]' % (nm, n)))
                    else:
                        bt = '_%s_e__FixedBuffer' % nm
                        if n == 1:
                            # a variable-length array (ANYSIZE_ARRAY and the like): the element and a ref indexer past it, as the package has it
                            nested.append('%s    public partial struct %s\n%s    {\n%s        public %s e0;\n\n%s        [UnscopedRef]\n%s        public ref %s this[int index] => ref Unsafe.Add(ref e0, index);\n%s    }' % (pad, bt, pad, pad, t, pad, pad, t, pad))
                        else:
                            nested.append('%s    [InlineArray(%d)]\n%s    public partial struct %s\n%s    {\n%s        public %s e0;\n%s    }' % (pad, n, pad, bt, pad, pad, t, pad))
                        fields.append((bt, nm))
                else:
                    fields.append((t, nm))
        out.append('%s%s' % (pad, layout) if layout else None)
        unsafe = 'unsafe ' if True else ''
        out.append('%spublic %spartial struct %s' % (pad, unsafe, name))
        out.append('%s{' % pad)
        members = []
        for t, n in fields:
            off = '[FieldOffset(0)]\n%s    ' % pad if kind == 'union' else ''
            if n.startswith('Anonymous') or t.startswith('_'):
                pass
            n = ('@' + n) if re.match(r'\w+', n).group(0) in KW else n
            out.append('%s    %spublic %s %s;' % (pad, off, t, n))
            plain = re.match(r"@?(\w+)", n).group(1)
            if not t.startswith('fixed') and not t.startswith('_') :
                members.append((t, plain, plain))
            elif t.startswith('_') and not (plain.startswith('Anonymous')):
                members.append((t, plain, plain))
        for t, n, path in props:
            if t.startswith('fixed'):
                continue
            out.append('')
            out.append('%s    [UnscopedRef]' % pad)
            out.append('%s    public ref %s %s => ref %s;' % (pad, t, ('@' + n) if n in KW else n, '.'.join(('@' + x) if x in KW else x for x in path.split('.'))))
            members.append((t, n, path))
        for bp in bitprops:
            out.append('')
            out.append(bp)
        for nt in nested:
            out.append('')
            out.append(nt)
        out.append('%s}' % pad)
        self.text = '\n'.join(x for x in out if x is not None)
        return members

def parse_decl_simple(t):
    toks = [x for x in re.findall(r'\w+', t) if x not in ('const', 'CONST', 'struct', 'enum', 'volatile', 'UNALIGNED')]
    j = ' '.join(toks)
    for a, b in [('unsigned long long', 'ULONGLONG'), ('unsigned int', 'UINT'), ('unsigned long', 'ULONG'), ('unsigned short', 'USHORT'),
                 ('unsigned char', 'BYTE'), ('long long', 'LONGLONG'), ('unsigned', 'UINT')]:
        j = re.sub(r'\b' + a + r'\b', b, j)
    return j.split()[-1] if j else 'void'

def emit_struct(name):
    kind, body, hdr = db['structs'][name]
    from parse import clean, NOISE
    body = clean(body)
    se = StructEmitter()
    se.emit(kind, RENAMED.get(name, name), body, 0)
    return '/// <summary>The <c>%s</c> %s (%s).</summary>\n' % (RENAMED.get(name, name), kind, hdr) + se.text

# ---------------------------------------------------------------- functions, constants, guids
func_lines = collections.defaultdict(list)
DLL_BY_MACRO = {'WINUSERAPI': 'user32', 'WINGDIAPI': 'gdi32', 'WINADVAPI': 'advapi32', 'WINBASEAPI': 'kernel32', 'WINOLEAPI': 'ole32',
                'WINOLEAUTAPI': 'oleaut32', 'DWMAPI': 'dwmapi', 'THEMEAPI': 'uxtheme', 'SHSTDAPI': 'shell32', 'WINMMAPI': 'winmm',
                'LWSTDAPI': 'shlwapi', 'PSSTDAPI': 'propsys', 'WINSHELLAPI': 'shell32'}
DLL_BY_HEADER = [('presentation', 'dcomp'), ('d2d1', 'd2d1'), ('dwrite', 'DWrite'), ('dxgi', 'dxgi'), ('d3d11', 'd3d11'), ('dcomp', 'dcomp'), ('wincodec', 'windowscodecs'),
                 ('propvarutil', 'propsys'), ('propsys', 'propsys'), ('icm', 'mscms'), ('combaseapi', 'ole32'), ('objbase', 'ole32'),
                 ('appmodel', 'kernel32'), ('shellscalingapi', 'shcore'), ('timeapi', 'winmm'), ('dwmapi', 'dwmapi'), ('uxtheme', 'uxtheme'),
                 ('shlobj', 'shell32'), ('shellapi', 'shell32'), ('oleauto', 'oleaut32'), ('ole2', 'ole32'), ('winuser', 'user32'),
                 ('wingdi', 'gdi32'), ('processthreadsapi', 'kernel32'), ('synchapi', 'kernel32'), ('uianimation', 'uianimation'),
                 ('winreg', 'advapi32'), ('psapi', 'kernel32'), ('sysinfoapi', 'kernel32'), ('memoryapi', 'kernel32'),
                 ('heapapi', 'kernel32'), ('handleapi', 'kernel32'), ('fileapi', 'kernel32'), ('libloaderapi', 'kernel32'),
                 ('winbase', 'kernel32'), ('errhandlingapi', 'kernel32'), ('threadpoolapiset', 'kernel32')]
SKIP_FUNCS = {'SUCCEEDED', 'FAILED', 'HRESULT_FROM_WIN32', 'MAKEINTRESOURCE', 'D2D1ConvertColorSpace'}

def emit_func(fname):
    rd, ps, hdr, macro = db['funcs'][fname]
    mac = re.match(r'\w+', macro).group(0)
    dll = DLL_BY_MACRO.get(mac)
    if not dll:
        for p, d in DLL_BY_HEADER:
            if hdr.startswith(p):
                dll = d; break
    if not dll:
        dll = 'kernel32'; warnings.add('dll? ' + fname + ' ' + hdr)
    rt = ctype(rd)
    ps = [p for p in ps if not (p and p[0] in ('void', 'VOID') and p[1] == 0 and not p[3])]
    params = ', '.join('%s %s' % (ctype(p), pname(p[2] if p else None, j)) for j, p in enumerate(ps))
    ns = ns_of_header(hdr)
    if ns == 'WinRT': ns = 'Windows'
    func_lines[ns].append('    /// <summary>%s, from %s (%s).</summary>\n    [DllImport("%s", ExactSpelling = true)]\n    public static extern %s %s(%s);' % (fname, dll, hdr, dll, rt, fname, params))

const_lines = collections.defaultdict(lambda: collections.defaultdict(list))   # ns -> class -> lines

def const_value(name, seen=()):
    v, hdr = db['defines'][name]
    v = v.strip()
    m = re.match(r'^_HRESULT_TYPEDEF_\(\s*(0x[0-9A-Fa-f]+)L?\s*\)$', v) or re.match(r'^\(\(HRESULT\)\s*(0x[0-9A-Fa-f]+)L?\s*\)$', v) \
        or re.match(r'^MAKE_HRESULT\(.*\)$', v) and None
    if m:
        n = int(m.group(1), 16)
        if n > 0x7fffffff: n -= 1 << 32
        return 'HRESULT', str(n), hdr
    m = re.match(r'^MAKE_D2DHR_ERR\(\s*(0x[0-9A-Fa-f]+)\s*\)$', v)
    if m:
        n = 0x88990000 | int(m.group(1), 16); n -= 1 << 32
        return 'HRESULT', str(n), hdr
    m = re.match(r'^MAKE_DXGI_HRESULT\(\s*(\d+)\s*\)$', v)
    if m:
        n = 0x887A0000 | int(m.group(1)); n -= 1 << 32
        return 'HRESULT', str(n), hdr
    m = re.match(r'^MAKE_DXGI_STATUS\(\s*(\d+)\s*\)$', v)
    if m:
        return 'HRESULT', str(0x087A0000 | int(m.group(1))), hdr
    m = re.match(r'^MAKEINTRESOURCEW?\s*\(\s*(\d+)\s*\)$', v)
    if m:
        return 'RESOURCE', m.group(1), hdr
    m = re.match(r'^HRESULT_FROM_WIN32\s*\(\s*(\w+)\s*\)$', v)
    if m and m.group(1) in db['defines']:
        w = c_int(db['defines'][m.group(1)][0], {})
        if w is not None:
            n = w if w <= 0 else ((w & 0xFFFF) | (7 << 16) | 0x80000000) - (1 << 32)
            return 'HRESULT', str(n), hdr
    m = re.match(r'^\(\s*\(\s*(\w+)\s*\)\s*(-\s*\d+)\s*\)$', v)   # ((DPI_AWARENESS_CONTEXT)-1)
    if m and m.group(1) in HANDLE_TYPES:
        return 'HANDLE ' + m.group(1), m.group(2).replace(' ', ''), hdr
    m = re.match(r'^\(\s*\(\s*HKEY\s*\)\s*\(\s*ULONG_PTR\s*\)\s*\(\s*\(\s*LONG\s*\)\s*(0x[0-9A-Fa-f]+)\s*\)\s*\)$', v)
    if m:
        return 'HKEY', 'unchecked((nint)(int)%s)' % m.group(1), hdr
    n = c_int(v, {})
    if n is None:
        return None
    if n > 0x7fffffff or n < -0x80000000:
        if 0 <= n <= 0xffffffff: return 'uint', '0x%08X' % n, hdr
        return 'long', str(n), hdr
    t = 'int'
    if re.search(r'[uU]L?$|\bUL\b', v) or (v.lower().startswith('0x') and n > 0x7fffffff): t = 'uint'
    return t, str(n), hdr

GUID_CLASSES = ('CLSID', 'GUID', 'IID')

def emit_consts():
    for n in ids:
        if n in db['defines'] and n not in kind_of and n not in PRIM and n not in HANDLE_TYPES and re.match(r'^[A-Z][A-Z0-9_]+$', n):
            if n in ('S', 'E', 'NULL', 'TRUE', 'FALSE', 'CONST', 'WINAPI', 'IN', 'OUT', 'FAR', 'NEAR'):
                continue
            cv = const_value(n)
            if not cv: continue
            t, v, hdr = cv
            ns = ns_of_header(hdr)
            if ns == 'WinRT': ns = 'Windows'
            cls = choose_class(n, ns)
            if cls not in ('Windows', 'DirectX') and (any(cls not in imps for imps in bare_import_sets.get(n, ())) or n in class_qualified):
                # also used bare in a file that does not import its class, or qualified with the Windows/DirectX class
                dflt = 'Windows' if ns in ('Windows', 'WinRT') else 'DirectX'
                if t not in ('HKEY', 'HRESULT', 'RESOURCE') and not t.startswith('HANDLE '):
                    const_lines[dflt][dflt].append('    public const %s %s = %s;' % (t, n, v))
                elif t == 'HRESULT':
                    const_lines[dflt][dflt].append('    public const int %s = %s;' % (n, v))
            if t == 'RESOURCE':
                const_lines['Windows' if cls in ('Windows', 'DirectX') else cls_ns(cls, ns)][cls].append('    public static char* %s => (char*)%s;' % (n, v))
                continue
            if t.startswith('HANDLE '):   # a handle value: a property of the Windows class
                const_lines['Windows']['Windows'].append('    public static %s %s => (%s)(%s);' % (t[7:], n, t[7:], v))
                continue
            if t == 'HKEY':
                const_lines['Windows']['HKEY'].append('    public static HKEY %s => (HKEY)(%s);' % (n, v))
                continue
            if t == 'HRESULT':
                const_lines[ns if cls in ('Windows', 'DirectX') else cls_ns(cls, ns)][cls].append('    public const int %s = %s;' % (n, v))
            else:
                const_lines[ns if cls in ('Windows', 'DirectX') else cls_ns(cls, ns)][cls].append('    public const %s %s = %s;' % (t, n, v))
        if n in db['guids'] and n not in kind_of:
            vals, hdr = db['guids'][n]
            gns = 'Windows' if ns_of_header(hdr) != 'DirectX' else 'DirectX'
            cls = n.split('_')[0] if n.split('_')[0] in GUID_CLASSES else choose_class(n, gns)
            ns = 'Windows' if cls in GUID_CLASSES else (gns if cls in ('Windows', 'DirectX') else cls_ns(cls, gns))
            const_lines[ns][cls].append(guid_prop(n, guid_from_define(vals)))

def choose_class(n, ns):
    for q in sorted(qual.get(n, ())):
        if q != n and q not in ('Windows', 'DirectX', 'TFXWindows', 'W', 'WW', 'WSR', 'TWW', 'TWD', 'DX') and q not in kind_of and (q not in HAND_WRITTEN or q in HANDLE_TYPES) and re.match(r'^[A-Z][A-Z0-9_]*$', q):
            return q
    prefix = n.split('_')[0]
    if prefix != n and prefix in static_class_ns and prefix not in kind_of and prefix not in HAND_WRITTEN:
        return prefix
    return 'Windows' if ns in ('Windows', 'WinRT') else 'DirectX'

def cls_ns(cls, default):
    if cls in static_class_ns:
        return static_class_ns[cls]
    if cls in ('DXGI', 'D2D1', 'D2DERR', 'DWRITE', 'D3D11', 'DXGI_ERROR', 'DXGI_STATUS', 'D3D', 'Constants', 'DIRECTX_MATH'):
        return 'DirectX'
    return 'Windows'

def guid_prop(n, b):
    return ('    public static ref readonly Guid %s\n    {\n        [MethodImpl(MethodImplOptions.AggressiveInlining)]\n        get\n        {\n'
            '            ReadOnlySpan<byte> data = [%s];\n            return ref Unsafe.As<byte, Guid>(ref MemoryMarshal.GetReference(data));\n        }\n    }') % (n, b)

# ---------------------------------------------------------------- run
def ns_of(name):
    return ns_of_header(header_of(name))

texts = collections.defaultdict(list)   # (ns, kind) -> texts
# functions: only names called as Win32 functions, qualified with the Windows/DirectX class
# (or an alias of it) or bare in a file that imports that class with using static
called = set()
for f in sorted(glob.glob(os.path.join(repo, '0*/src/**/*.cs'), recursive=True)):
    s_ = open(f, encoding='utf-8', errors='replace').read()
    if 'TerraFX' not in s_ and 'DirectX.' not in s_:   # some reach the classes through global usings
        continue
    s_ = re.sub(r'//[^\n]*', '', s_)
    aliases = {'Windows', 'DirectX'} | set(re.findall(r'using\s+(\w+)\s*=\s*TerraFX\.Interop\.(?:Windows\.Windows|DirectX\.DirectX)\s*;', s_))
    called.update(b for a, b in re.findall(r'\b(\w+)\s*\.\s*(\w+)\s*\(', s_) if a in aliases)
    if re.search(r'using static TerraFX\.Interop\.(?:Windows\.Windows|DirectX\.DirectX)\s*;', s_):
        called.update(re.findall(r'(?<![\w.])(?<!new )(\w+)\s*\(', s_))
for n in sorted(called):
    if n in db['funcs'] and n not in SKIP_FUNCS and n not in kind_of:
        emit_func(n)
emit_consts()
for n in list(ids):
    if n not in kind_of and n in db['typedefs'] and ('_' + n) in db['enums'] and n not in declared:
        RENAMED['_' + n] = n
        kind_of['_' + n] = 'enum'
        need('_' + n)
need('IUnknown'); need('IStream'); handles_used.add('HANDLE')
while queue:
    n = queue.pop(0)
    k = kind_of.get(n)
    if k == 'iface': texts[(ns_of(n), 'Interfaces')].append(emit_iface(n))
    elif k == 'enum': texts[(ns_of(n), 'Enums')].append(emit_enum(n))
    elif k == 'struct': texts[(ns_of(n), 'Structs')].append(emit_struct(n))

for ns, entries in iid_entries.items():
    cls_ns_ = 'Windows' if ns == 'WinRT' else ns
    for name, b in entries:
        const_lines['Windows']['IID'].append(guid_prop('IID_' + name, b))

HEAD = '''// Stand-in for the TerraFX.Interop.Windows / TerraFX.Interop.DirectX / TerraFX.Interop.WinRT packages:
// only the names that the program's files use. Generated by gen/gen.py from the Windows SDK headers
// (NuGet package Microsoft.Windows.SDK.CPP); do not edit by hand.
#pragma warning disable CS0649, CS1591, CS8500, CS0169

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using TerraFX.Interop.DirectX;
using static TerraFX.Interop.Windows.IID;

namespace TerraFX.Interop.%s;

'''
os.makedirs(outdir, exist_ok=True)
for f in glob.glob(os.path.join(outdir, '*.g.cs')): os.remove(f)
for (ns, kind), items in texts.items():
    open(os.path.join(outdir, '%s.%s.g.cs' % (ns, kind)), 'w').write(HEAD % ns + '\n\n'.join(items) + '\n')
for cls_, ns_ in static_class_ns.items():
    if cls_ not in kind_of and cls_ not in HAND_WRITTEN and cls_ not in ('Windows', 'DirectX'):
        const_lines[ns_][cls_]
for ns in ('Windows', 'DirectX'):
    parts = []
    for cls, lines in sorted(const_lines[ns].items()):
        if cls == ns:
            lines = lines + func_lines[ns]
        kw = 'public unsafe partial struct' if cls in HANDLE_TYPES else 'public static unsafe partial class'
        parts.append('%s %s\n{\n%s\n}' % (kw, cls, '\n\n'.join(sorted(set(lines), key=lines.index))) if lines else '%s %s\n{\n}' % (kw, cls))
    if ns not in const_lines[ns] and func_lines[ns]:
        parts.append('public static unsafe partial class %s\n{\n%s\n}' % (ns, '\n\n'.join(func_lines[ns])))
    open(os.path.join(outdir, '%s.Constants.g.cs' % ns), 'w').write(HEAD % ns + '\n\n'.join(parts) + '\n')
handles_used.update(n for n in ids if n in HANDLE_TYPES)
GDI_OBJECTS = {'HBITMAP', 'HBRUSH', 'HFONT', 'HPALETTE', 'HPEN', 'HRGN'}
hl = []
for h in sorted(handles_used):
    conv = '' if h == 'HANDLE' else '''
    public static implicit operator HANDLE(%(h)s value) => new HANDLE(value.Value);
    public static explicit operator %(h)s(HANDLE value) => new %(h)s(value.Value);
    public static explicit operator LPARAM(%(h)s value) => new LPARAM((nint)value.Value);
    public static explicit operator %(h)s(LPARAM value) => new %(h)s((void*)value.Value);
    public static explicit operator WPARAM(%(h)s value) => new WPARAM((nuint)value.Value);
    public static explicit operator %(h)s(WPARAM value) => new %(h)s((void*)value.Value);''' % {'h': h}
    if h in GDI_OBJECTS:   # a GDI object's handle is also an HGDIOBJ (SelectObject, DeleteObject)
        handles_used.add('HGDIOBJ')
        conv += '''
    public static implicit operator HGDIOBJ(%(h)s value) => new HGDIOBJ(value.Value);
    public static explicit operator %(h)s(HGDIOBJ value) => new %(h)s(value.Value);''' % {'h': h}
    hl.append('''/// <summary>The <c>%(h)s</c> handle.</summary>
public readonly unsafe partial struct %(h)s : IEquatable<%(h)s>
{
    public readonly void* Value;

    public %(h)s(void* value)
    {
        Value = value;
    }

    public static %(h)s INVALID_VALUE => new %(h)s((void*)(-1));

    public static %(h)s NULL => new %(h)s(null);

    public static bool operator ==(%(h)s left, %(h)s right) => left.Value == right.Value;
    public static bool operator !=(%(h)s left, %(h)s right) => left.Value != right.Value;
    public static explicit operator %(h)s(void* value) => new %(h)s(value);
    public static implicit operator void*(%(h)s value) => value.Value;
    public static implicit operator %(h)s(nint value) => new %(h)s((void*)value);
    public static implicit operator nint(%(h)s value) => (nint)value.Value;
    public static explicit operator %(h)s(nuint value) => new %(h)s((void*)value);
    public static explicit operator nuint(%(h)s value) => (nuint)value.Value;%(conv)s

    public override bool Equals(object obj) => obj is %(h)s other && Equals(other);
    public bool Equals(%(h)s other) => Value == other.Value;
    public override int GetHashCode() => ((nuint)Value).GetHashCode();
    public override string ToString() => ((nuint)Value).ToString("X");
}''' % {'h': h, 'conv': conv})
open(os.path.join(outdir, 'Windows.Handles.g.cs'), 'w').write(HEAD % 'Windows' + '\n\n'.join(hl) + '\n')
sys.stderr.write('\n'.join(sorted(warnings)) + '\n')
print(len(wanted), 'types;', sum(len(v) for v in func_lines.values()), 'functions')
