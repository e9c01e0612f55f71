#!/usr/bin/env python3
"""Writes the ICC colour profiles that the program embeds (resources/ColorProfiles).

Matrix/TRC profiles for the RGB spaces (ICC v4, scRGB also as v2) and a small lut-based CMYK
profile, computed from each space's published primaries, white point and transfer curve.
Run from the repository's root: python3 scripts/make-color-profiles.py
"""
import math, os, struct

OUT = "resources/ColorProfiles"
D50 = (0.9642, 1.0, 0.8249)
D65 = (0.3127, 0.3290)
SRGB = ((0.64, 0.33), (0.30, 0.60), (0.15, 0.06))


def s15(v):
    return struct.pack(">i", int(round(v * 65536)))


def xy_to_xyz(x, y):
    return (x / y, 1.0, (1 - x - y) / y)


def mat_mul(a, b):
    return [[sum(a[i][k] * b[k][j] for k in range(3)) for j in range(3)] for i in range(3)]


def mat_vec(a, v):
    return [sum(a[i][k] * v[k] for k in range(3)) for i in range(3)]


def mat_inv(m):
    (a, b, c), (d, e, f), (g, h, i) = m
    det = a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g)
    return [[(e * i - f * h) / det, (c * h - b * i) / det, (b * f - c * e) / det],
            [(f * g - d * i) / det, (a * i - c * g) / det, (c * d - a * f) / det],
            [(d * h - e * g) / det, (b * g - a * h) / det, (a * e - b * d) / det]]


BRADFORD = [[0.8951, 0.2664, -0.1614], [-0.7502, 1.7135, 0.0367], [0.0389, -0.0685, 1.0296]]


def adaptation(src_white):
    cone_src, cone_dst = mat_vec(BRADFORD, src_white), mat_vec(BRADFORD, D50)
    scale = [[cone_dst[i] / cone_src[i] if i == j else 0 for j in range(3)] for i in range(3)]
    return mat_mul(mat_inv(BRADFORD), mat_mul(scale, BRADFORD))


def rgb_to_xyz(primaries, white):
    cols = [xy_to_xyz(*p) for p in primaries]
    m = [[cols[j][i] for j in range(3)] for i in range(3)]
    s = mat_vec(mat_inv(m), xy_to_xyz(*white))
    return [[m[i][j] * s[j] for j in range(3)] for i in range(3)]


def pad(b):
    return b + bytes(-len(b) % 4)


def mluc(text):
    s = text.encode("utf-16-be")
    return b"mluc" + bytes(4) + struct.pack(">II", 1, 12) + b"enUS" + struct.pack(">II", len(s), 28) + s


def desc_v2(text):
    a = text.encode("ascii") + b"\0"
    return b"desc" + bytes(4) + struct.pack(">I", len(a)) + a + bytes(8) + bytes(3) + bytes(67)


def text_v2(text):
    return b"text" + bytes(4) + text.encode("ascii") + b"\0"


def xyz(v):
    return b"XYZ " + bytes(4) + b"".join(s15(c) for c in v)


def para(g, a=1.0, b=0.0, c=None, d=None):
    if c is None:
        return b"para" + bytes(4) + struct.pack(">HH", 0, 0) + s15(g)
    return b"para" + bytes(4) + struct.pack(">HH", 3, 0) + b"".join(s15(v) for v in (g, a, b, c, d))


def sf32(m):
    return b"sf32" + bytes(4) + b"".join(s15(m[i][j]) for i in range(3) for j in range(3))


def profile(version, cls, space, pcs, tags):
    count = len(tags)
    offset = 128 + 4 + 12 * count
    table, data, seen = b"", b"", {}
    for sig, body in tags:
        body = pad(body)
        if body not in seen:
            seen[body] = offset + len(data)
            data += body
        table += sig.encode() + struct.pack(">II", seen[body], len(body))
    size = offset + len(data)
    header = struct.pack(">II", size, 0) + struct.pack(">I", version) + cls + space + pcs
    header += struct.pack(">6H", 2026, 1, 1, 0, 0, 0) + b"acsp" + bytes(4) + struct.pack(">I", 0) + bytes(8)
    header += bytes(8) + struct.pack(">I", 0) + b"".join(s15(c) for c in D50) + bytes(4) + bytes(16) + bytes(28)
    assert len(header) == 128
    return header + struct.pack(">I", count) + table + data


def rgb_profile(name, version, primaries, white, trc):
    chad = adaptation(xy_to_xyz(*white))
    m = mat_mul(chad, rgb_to_xyz(primaries, white))
    colorants = [[m[i][j] for i in range(3)] for j in range(3)]
    if version >= 0x04000000:
        tags = [("desc", mluc(name)), ("cprt", mluc("No copyright, use freely")), ("wtpt", xyz(D50)),
                ("chad", sf32(chad))]
    else:
        tags = [("desc", desc_v2(name)), ("cprt", text_v2("No copyright, use freely")),
                ("wtpt", xyz(mat_vec(chad, xy_to_xyz(*white))))]
    tags += [("rXYZ", xyz(colorants[0])), ("gXYZ", xyz(colorants[1])), ("bXYZ", xyz(colorants[2]))]
    tags += [("rTRC", trc), ("gTRC", trc), ("bTRC", trc)]
    return profile(version, b"mntr", b"RGB ", b"XYZ ", tags)


def srgb_decode(v):
    return v / 12.92 if v <= 0.04045 else ((v + 0.055) / 1.055) ** 2.4


def lab(xyz_value):
    def f(t):
        return t ** (1 / 3) if t > (6 / 29) ** 3 else t / (3 * (6 / 29) ** 2) + 4 / 29
    fx, fy, fz = (f(xyz_value[i] / D50[i]) for i in range(3))
    return 116 * fy - 16, 500 * (fx - fy), 200 * (fy - fz)


def cmyk_profile(name):
    """A2B0 and B2A0 as lut16 with a small grid, through a plain CMYK model over sRGB."""
    to_xyz = mat_mul(adaptation(xy_to_xyz(*D65)), rgb_to_xyz(SRGB, D65))
    from_xyz = mat_inv(to_xyz)

    def enc_lab(l, a, b):  # the v2 16-bit Lab encoding: L 100 at 0xFF00, a and b 0 at 0x8000
        return [min(max(v, 0), 1) for v in (l * 652.8 / 65535, (a + 128) * 256 / 65535, (b + 128) * 256 / 65535)]

    def lut16(inputs, outputs, grid, fn):
        body = b"mft2" + bytes(4) + struct.pack(">BBBB", inputs, outputs, grid, 0)
        body += b"".join(s15(1.0 if i == j else 0.0) for i in range(3) for j in range(3))
        body += struct.pack(">HH", 2, 2) + struct.pack(">2H", 0, 65535) * inputs
        points = []
        for n in range(grid ** inputs):
            idx = [(n // grid ** (inputs - 1 - k)) % grid / (grid - 1) for k in range(inputs)]
            points += fn(idx)
        body += b"".join(struct.pack(">H", int(round(min(max(v, 0), 1) * 65535))) for v in points)
        return body + struct.pack(">2H", 0, 65535) * outputs

    def a2b(c):
        rgb = [(1 - c[i]) * (1 - c[3]) for i in range(3)]
        return enc_lab(*lab(mat_vec(to_xyz, [srgb_decode(v) for v in rgb])))

    def b2a(e):
        l, a, b = e[0] * 65535 / 652.8, e[1] * 65535 / 256 - 128, e[2] * 65535 / 256 - 128
        fy = (l + 16) / 116
        finv = lambda t: t ** 3 if t > 6 / 29 else 3 * (6 / 29) ** 2 * (t - 4 / 29)
        xyz_value = [D50[0] * finv(fy + a / 500), D50[1] * finv(fy), D50[2] * finv(fy - b / 200)]
        lin = [min(max(v, 0), 1) for v in mat_vec(from_xyz, xyz_value)]
        rgb = [1.055 * v ** (1 / 2.4) - 0.055 if v > 0.0031308 else 12.92 * v for v in lin]
        k = 1 - max(rgb)
        cmy = [(1 - v - k) / (1 - k) if k < 1 else 0 for v in rgb]
        return cmy + [k]

    tags = [("desc", desc_v2(name)), ("cprt", text_v2("No copyright, use freely")), ("wtpt", xyz(D50)),
            ("A2B0", lut16(4, 3, 5, a2b)), ("B2A0", lut16(3, 4, 9, b2a))]
    return profile(0x02100000, b"prtr", b"CMYK", b"Lab ", tags)


SRGB_TRC = para(2.4, 1 / 1.055, 0.055 / 1.055, 1 / 12.92, 0.04045)
LINEAR_V2 = b"curv" + bytes(4) + struct.pack(">I", 0)
files = {
    "sRGB-v4.icc": rgb_profile("sRGB", 0x04300000, SRGB, D65, SRGB_TRC),
    "scRGB-v2.icc": rgb_profile("scRGB", 0x02100000, SRGB, D65, LINEAR_V2),
    "scRGB-v4-noclamp.icc": rgb_profile("scRGB (unclamped)", 0x04300000, SRGB, D65, para(1.0)),
    "DisplayP3-v4.icc": rgb_profile("Display P3", 0x04300000, ((0.680, 0.320), (0.265, 0.690), (0.150, 0.060)), D65, SRGB_TRC),
    "ProPhoto-v4.icc": rgb_profile("ProPhoto RGB", 0x04300000, ((0.7347, 0.2653), (0.1596, 0.8404), (0.0366, 0.0001)),
                                   (0.3457, 0.3585), para(1.8, 1.0, 0.0, 1 / 16, 1 / 32)),
    "Rec2020-v4.icc": rgb_profile("Rec. 2020", 0x04300000, ((0.708, 0.292), (0.170, 0.797), (0.131, 0.046)), D65,
                                  para(1 / 0.45, 1 / 1.0993, 0.0993 / 1.0993, 1 / 4.5, 0.081)),
    "AdobeRGB-v4.icc": rgb_profile("Adobe RGB (1998) compatible", 0x04300000, ((0.64, 0.33), (0.21, 0.71), (0.15, 0.06)), D65,
                                   para(563 / 256)),
    "CGATS001Compat-v2-micro.icc": cmyk_profile("CGATS001 compatible CMYK"),
}
os.makedirs(OUT, exist_ok=True)
for name, data in files.items():
    with open(os.path.join(OUT, name), "wb") as f:
        f.write(data)
    print(name, len(data))
