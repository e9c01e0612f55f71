"""Reads the Windows SDK C/C++ headers (NuGet package Microsoft.Windows.SDK.CPP) into a small
database of the ABI facts the stand-in needs: COM interfaces (IID, base, slots with their
signatures), structs (fields), enums (members and values), typedefs, functions (with the DLL
they live in), #define constants and DEFINE_GUID values. Written to a pickle for gen.py."""
import glob, os, pickle, re, sys

def strip_comments(s):
    s = re.sub(r'/\*.*?\*/', ' ', s, flags=re.S)
    s = re.sub(r'//[^\n]*', '', s)
    return s

SAL = re.compile(r'\b(?:__RPC__\w+|_[A-Z][A-Za-z0-9_]*_|__in\w*|__out\w*|__deref\w*|_Ret_\w*|_Success_|_When_|_Post_\w*|_Pre_\w*|_At_|_Field_\w*|__drv_\w+|_Frees_ptr_opt_|_Printf_format_string_)(?:\s*\((?:[^()]|\((?:[^()]|\([^()]*\))*\))*\))?')
NOISE = re.compile(r'\b(?:DECLSPEC_XFGVIRT\s*\([^)]*\)|DECLSPEC_NOTHROW|COM_DECLSPEC_NOTHROW|STDMETHODCALLTYPE|WINAPI|APIENTRY|CALLBACK|__stdcall|__cdecl|WINAPIV|NTAPI|__RPC_FAR|__RPC_STUB|CONST_VTBL|BEGIN_INTERFACE|END_INTERFACE|EXTERN_C|DECLSPEC_IMPORT|__declspec\s*\([^)]*\)|DECLSPEC_ALLOCATOR|DECLSPEC_NORETURN|FORCEINLINE|_Check_return_|_Must_inspect_result_|_Use_decl_annotations_|UNALIGNED|__unaligned|__ptr64|__ptr32|IN|OUT|OPTIONAL|CONST|const|volatile|FAR|NEAR|__RPC_string|struct|enum|union\b(?!\s*\{))\b')

def clean(s):
    s = SAL.sub(' ', s)
    s = re.sub(r'\[[^\]]*annotation[^\]]*\]', ' ', s)
    return s

def preprocess(text):
    """Returns (code without preprocessor lines, list of #define lines)."""
    text = text.replace('\\\r\n', ' ').replace('\\\n', ' ')
    text = strip_comments(text)
    defines, out = [], []
    for line in text.split('\n'):
        ls = line.strip()
        if ls.startswith('#'):
            m = re.match(r'#\s*define\s+(\w+)\s+(.*)', ls)
            if m:
                defines.append((m.group(1), m.group(2).strip()))
            continue
        out.append(line)
    return '\n'.join(out), defines

def split_params(s):
    parts, depth, cur = [], 0, ''
    for ch in s:
        if ch in '(<[': depth += 1
        elif ch in ')>]': depth -= 1
        if ch == ',' and depth == 0:
            parts.append(cur); cur = ''
        else:
            cur += ch
    if cur.strip(): parts.append(cur)
    return [p.strip() for p in parts if p.strip()]

def parse_decl(p):
    """'TYPE * * name [N]' -> (type, ptr, name, arrays). Unnamed -> name None."""
    p = NOISE.sub(' ', clean(p)).strip()
    p = re.sub(r'=.*$', '', p).strip()   # default args
    arrays = re.findall(r'\[([^\]]*)\]', p)
    p = re.sub(r'\[[^\]]*\]', '', p)
    ref = p.count('&')
    p = p.replace('&', ' * ')
    ptr = p.count('*')
    toks = re.findall(r'[A-Za-z_]\w*', p.replace('*', ' '))
    if not toks: return None
    if toks in (['void'],): return ('void', ptr, None, arrays)
    # unsigned/signed combos
    j = ' '.join(toks)
    for a, b in [('unsigned long long', 'ULONGLONG'), ('unsigned __int64', 'ULONGLONG'), ('unsigned int', 'UINT'),
                 ('unsigned long', 'ULONG'), ('unsigned short', 'USHORT'), ('unsigned char', 'BYTE'),
                 ('signed char', 'CHAR'), ('long long', 'LONGLONG'), ('unsigned', 'UINT'), ('signed', 'INT')]:
        j = re.sub(r'\b' + a + r'\b', b, j)
    toks = j.split()
    if len(toks) == 1:
        return (toks[0], ptr, None, arrays)
    return (toks[-2], ptr, toks[-1], arrays)

GUIDRE = r'"([0-9A-Fa-f-]{36})"'

def parse_file(path, db):
    raw = open(path, encoding='latin-1').read()
    code, defines = preprocess(raw)
    base = os.path.basename(path).lower()
    for name, val in defines:
        db['defines'].setdefault(name, (val, base))
    # DEFINE_GUID(name, l, w, w, b,b,b,b,b,b,b,b)
    for m in re.finditer(r'DEFINE_GUID\s*\(\s*(\w+)\s*,([^)]*)\)', code):
        vals = [v.strip() for v in m.group(2).split(',')]
        if len(vals) == 11:
            db['guids'].setdefault(m.group(1), (vals, base))
    for m in re.finditer(r'\bEXTERN_GUID\s*\(\s*(\w+)\s*,([^)]*)\)', code):
        vals = [v.strip() for v in m.group(2).split(',')]
        if len(vals) == 11:
            db['guids'].setdefault(m.group(1), (vals, base))
    # MIDL interfaces: C++ header gives IID and base
    for m in re.finditer(r'MIDL_INTERFACE\s*\(\s*' + GUIDRE + r'\s*\)\s*(\w+)\s*(?::\s*public\s+(\w+))?', code):
        db['iid'].setdefault(m.group(2), (m.group(1), base))
        db['base'].setdefault(m.group(2), m.group(3))
    # MIDL C vtables give the exact slots
    for m in re.finditer(r'typedef\s+struct\s+(\w+)Vtbl\s*\{(.*?)\}\s*\w+Vtbl\s*;', code, flags=re.S):
        iname, body = m.group(1), m.group(2)
        if iname.startswith('__x_ABI_'):
            iname = iname.rsplit('_C', 1)[1]   # WinRT ABI interface: the short C++ name
        if iname in db['midlvtbl']: continue
        body = NOISE.sub(' ', clean(body))
        slots = []
        for mm in re.finditer(r'([\w\s\*]+?)\(\s*\*\s*(\w+)\s*\)\s*\((.*?)\)\s*;', body, flags=re.S):
            ret = parse_decl(mm.group(1).strip() + ' __r')
            params = [parse_decl(p) for p in split_params(mm.group(3))]
            params = params[1:]  # This
            slots.append((mm.group(2), ret, params, False))
        db['midlvtbl'][iname] = slots
    # hand-written C++ interfaces
    pat = re.compile(r'interface\s+(?:DX_DECLARE_INTERFACE|DWRITE_DECLARE_INTERFACE|DECLSPEC_UUID)\s*\(\s*' + GUIDRE +
                     r'\s*\)\s*(?:DECLSPEC_NOVTABLE\s*)?(\w+)\s*:\s*public\s+(\w+)\s*\{')
    pat2 = re.compile(r'DECLARE_INTERFACE_IID_\s*\(\s*(\w+)\s*,\s*(\w+)\s*,\s*' + GUIDRE + r'\s*\)\s*\{')
    # dwrite_3.h's newer form: DWRITE_BEGIN_INTERFACE(name, "iid") : base {
    pat3 = re.compile(r'DWRITE_BEGIN_INTERFACE\s*\(\s*(\w+)\s*,\s*' + GUIDRE + r'\s*\)\s*:\s*(?:public\s+)?(\w+)\s*\{')
    for m in list(pat.finditer(code)) + list(pat2.finditer(code)) + list(pat3.finditer(code)):
        if m.re is pat: guid, name, bname = m.group(1), m.group(2), m.group(3)
        elif m.re is pat3: name, guid, bname = m.group(1), m.group(2), m.group(3)
        else: name, bname, guid = m.group(1), m.group(2), m.group(3)
        # body up to matching brace
        i, depth = m.end(), 1
        while depth and i < len(code):
            if code[i] == '{': depth += 1
            elif code[i] == '}': depth -= 1
            i += 1
        body = code[m.end():i - 1]
        if name in db['cppvtbl']: continue
        body = clean(body)
        methods = []
        for mm in re.finditer(r'(?:STDMETHOD|IFACEMETHOD)(_?)\s*\((.*?)\)\s*\((.*?)\)\s*(CONST|const)?\s*PURE\s*;', body, flags=re.S):
            if mm.group(1):
                rt, nm = mm.group(2).rsplit(',', 1)
                ret = parse_decl(rt.strip() + ' __r')
            else:
                nm = mm.group(2); ret = ('HRESULT', 0, '__r', [])
            ps = re.sub(r'\bTHIS_?\b', '', mm.group(3))
            params = [parse_decl(p) for p in split_params(ps)]
            params = [p for p in params if p and not (p[0] == 'void' and p[1] == 0)]
            methods.append((nm.strip(), ret, params, bool(mm.group(4))))
        db['iid'].setdefault(name, (guid, base))
        db['base'].setdefault(name, bname)
        db['cppvtbl'][name] = methods
    # enums: typedef enum X {..} Y;  enum X [: T] {..};
    for m in re.finditer(r'(typedef\s+)?enum\s+(?:class\s+)?(\w+)?\s*(?::\s*(\w+))?\s*\{([^{}]*)\}\s*(\w*)', code):
        name = m.group(5) if m.group(1) and m.group(5) else m.group(2)
        if not name:
            name = '__anon_%d' % len(db['enums'])
        tag = m.group(2)
        members = []
        for e in split_params(m.group(4)):
            e = e.strip()
            if not e: continue
            if '=' in e:
                a, b = e.split('=', 1); members.append((a.strip(), b.strip()))
            else:
                members.append((e, None))
        if name not in db['enums']:
            db['enums'][name] = (members, m.group(3), base)
        if tag and tag != name:
            db['typedefs'].setdefault(tag, (name, 0, base))
    # structs: typedef struct TAG {..} NAME, *PNAME;  struct NAME {..};
    for m in re.finditer(r'(typedef\s+)?\b(struct|union)\s+(?:DECLSPEC_ALIGN\(\d+\)\s*)?(\w+)?\s*(?::\s*(?:public\s+)?(\w+)\s*)?\{', code):
        i, depth = m.end(), 1
        while depth and i < len(code):
            if code[i] == '{': depth += 1
            elif code[i] == '}': depth -= 1
            i += 1
        body = code[m.end():i - 1]
        after = code[i:i + 200]
        tag = m.group(3)
        name = None
        if m.group(1):
            am = re.match(r'\s*(\w+)', after)
            if am: name = am.group(1)
        else:
            name = tag
        if not name or name.endswith('Vtbl') or name in ('__r',): continue
        if m.group(4) and m.group(4) in db['structs']:
            body = db['structs'][m.group(4)][1] + ';' + body
        if name not in db['structs']:
            db['structs'][name] = (m.group(2), body, base)
            if tag and tag != name:
                db['typedefs'].setdefault(tag, (name, 0, base))
        if m.group(1):
            for extra in re.findall(r'\*?\s*(\w+)', re.match(r'\s*([^;]*)', after).group(1))[1:]:
                pass
    # plain typedefs: typedef A B; typedef A *PB;
    for m in re.finditer(r'typedef\s+([\w\s\*]+?)\s*;', code):
        d = m.group(1)
        toks = d.replace('*', ' * ').split()
        toks = [t for t in toks if t not in ('const', 'CONST', 'struct', 'enum', 'union', '__RPC_FAR', 'UNALIGNED', 'interface', 'far', 'near', 'FAR', 'NEAR')]
        if len(toks) < 2: continue
        tname = toks[-1]; ptr = toks.count('*')
        src = ' '.join(t for t in toks[:-1] if t != '*')
        if re.fullmatch(r'\w+', tname):
            db['typedefs'].setdefault(tname, (src, ptr, base))
    # typedef X NAME, *PNAME, *LPNAME;
    for m in re.finditer(r'typedef\s+(\w+)\s+(\w+)\s*,([^;{}()]*);', code):
        db['typedefs'].setdefault(m.group(2), (m.group(1), 0, base))
        for pm in re.finditer(r'(\*+)\s*(\w+)', m.group(3)):
            db['typedefs'].setdefault(pm.group(2), (m.group(1), len(pm.group(1)), base))
    # struct typedef pointer names: } NAME, *PNAME;
    for m in re.finditer(r'\}\s*(\w+)\s*,([^;{}()]*);', code):
        for pm in re.finditer(r'(\*+)\s*(\w+)', m.group(2)):
            db['typedefs'].setdefault(pm.group(2), (m.group(1), len(pm.group(1)), base))
    # typedef X *PX, *LPX;
    for m in re.finditer(r'typedef\s+(\w+)\s+((?:\**\s*\w+\s*,\s*)+\**\s*\w+)\s*;', code):
        for pm in re.finditer(r'(\**)\s*(\w+)', m.group(2)):
            db['typedefs'].setdefault(pm.group(2), (m.group(1), len(pm.group(1)), base))
    # DECLARE_HANDLE
    for m in re.finditer(r'DECLARE_HANDLE\s*\(\s*(\w+)\s*\)', code):
        db['handles'].add(m.group(1))
    # functions: MACROAPI RET WINAPI Name(params); SAL annotations (_Success_(...), _Ret_...) may stand
    # between the macro and the return type, so they are taken out first.
    fcode = SAL.sub(' ', code)
    for m in re.finditer(r'\b(WINUSERAPI|WINGDIAPI|WINADVAPI|WINBASEAPI|WINOLEAPI_\(\s*\w+\s*\)|WINOLEAPI|WINOLEAUTAPI_\(\s*\w+\s*\)|WINOLEAUTAPI|DWMAPI_\(\s*\w+\s*\)|DWMAPI|THEMEAPI_\(\s*\w+\s*\)|THEMEAPI|SHSTDAPI_\(\s*\w+\s*\)|SHSTDAPI|STDAPI_\(\s*\w+\s*\)|STDAPI|WINMMAPI|LWSTDAPI_\(\s*\w+\s*\)|LWSTDAPI|PSSTDAPI_\(\s*\w+\s*\)|PSSTDAPI|WINSHELLAPI|HRESULT\s+WINAPI|HRESULT\s+DWRITE_EXPORT|BOOL\s+WINAPI|DWORD\s+WINAPI|MMRESULT\s+WINAPI)\s+([\w\s\*]*?)\b(\w+)\s*\(([^;{}]*?)\)\s*(?:WIN_NOEXCEPT\s*)?;', fcode):
        macro, ret, fname, params = m.group(1), m.group(2), m.group(3), m.group(4)
        mret = re.match(r'\w+_\(\s*(\w+)\s*\)', macro)
        if mret: ret = mret.group(1) + ' ' + ret
        elif macro in ('STDAPI', 'WINOLEAPI', 'WINOLEAUTAPI', 'DWMAPI', 'THEMEAPI', 'SHSTDAPI', 'LWSTDAPI', 'PSSTDAPI'): ret = 'HRESULT ' + ret
        elif macro.startswith(('HRESULT', 'BOOL', 'DWORD', 'MMRESULT')): ret = macro.split()[0] + ' ' + ret
        ret = NOISE.sub(' ', ret)
        rd = parse_decl(ret.strip() + ' __r')
        ps = [parse_decl(p) for p in split_params(params)]
        ps = [p for p in ps if p and not (p[0] == 'void' and p[1] == 0 and p[2] is None)]
        db['funcs'].setdefault(fname, (rd, ps, base, macro))

def main():
    root = sys.argv[1]
    db = dict(defines={}, guids={}, iid={}, base={}, midlvtbl={}, cppvtbl={}, enums={}, structs={},
              typedefs={}, handles=set(), funcs={})
    files = sorted(glob.glob(os.path.join(root, 'shared', '*.h'))) + sorted(glob.glob(os.path.join(root, 'um', '*.h')))
    files += [os.path.join(root, 'winrt', f) for f in ('windows.ui.composition.interop.h', 'inspectable.h', 'windows.ui.composition.desktop.h', 'windows.ui.composition.h')]
    prio = ['guiddef', 'minwindef', 'windef', 'winnt', 'winerror', 'wtypesbase', 'wtypes', 'unknwnbase', 'objidlbase', 'objidl',
            'propidlbase', 'oaidl', 'ocidl', 'dxgiformat', 'dxgicommon', 'dxgitype', 'dxgi', 'dxgi1_', 'd3dcommon', 'd3d11',
            'dcommon', 'd2dbasetypes', 'd2d1', 'dwrite', 'dcomp', 'wincodec', 'uianimation', 'shobjidl', 'winuser', 'wingdi']
    def key(f):
        b = os.path.basename(f).lower()
        for i, p in enumerate(prio):
            if b.startswith(p): return (i, b)
        return (len(prio), b)
    files.sort(key=key)
    for f in files:
        try:
            parse_file(f, db)
        except RecursionError:
            pass
    pickle.dump(db, open(sys.argv[2], 'wb'))
    print({k: len(v) for k, v in db.items()})

if __name__ == '__main__':
    main()
