#!/usr/bin/env python3
"""Brings every file back into the build, then leaves out those with errors until the build is clean.

Each part's excluded.props lists the files it leaves out, one per line with the reason behind it.
Lines whose reason begins with "left out:" are written by hand and kept; the others are this
script's and are made anew on each run: the first error that the compiler gives for the file.
Run from the repository's root: python3 scripts/update-excluded.py [project]
"""
import glob, os, re, subprocess, sys
from xml.sax.saxutils import escape

root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
project = sys.argv[1] if len(sys.argv) > 1 else "Editor.csproj"
LINE = re.compile(r'<Compile Remove="([^"]+)" />\s*<!-- (.*) -->')
ERROR = re.compile(r"^(/[^(]+\.cs)\(\d+,\d+\): error (CS\d+): (.*?)(?: \[[^\]]*\])?$")


def read(part):
    path = os.path.join(root, part, "excluded.props")
    if not os.path.exists(path):
        return {}
    with open(path, encoding="utf-8") as f:
        return {m.group(1): m.group(2).replace("&#45;&#45;", "--") for m in LINE.finditer(f.read())}


def write(part, entries):
    lines = ["<Project>", "  <!-- Files of this part left out of the build, each with its reason -->", "  <ItemGroup>"]
    for path in sorted(entries):
        reason = escape(entries[path]).replace("--", "&#45;&#45;")
        lines.append(f'    <Compile Remove="{path}" /> <!-- {reason} -->')
    lines += ["  </ItemGroup>", "</Project>", ""]
    with open(os.path.join(root, part, "excluded.props"), "w", encoding="utf-8") as f:
        f.write("\n".join(lines))


parts = sorted(os.path.basename(p) for p in glob.glob(os.path.join(root, "0*_*"))
               if os.path.isdir(p) and not os.path.basename(p).startswith("030_"))  # 030: a program of its own
kept = {part: {p: r for p, r in read(part).items() if r.startswith("left out:")} for part in parts}
auto = {part: {} for part in parts}
for part in parts:
    write(part, kept[part])

for round in range(1, 100):
    out = subprocess.run(["dotnet", "build", project, "--no-restore", "-nologo", "-v:q", "-clp:NoSummary;ErrorsOnly",
                          "-p:TreatWarningsAsErrors=false"], cwd=root, capture_output=True, text=True).stdout
    found, other = {}, []
    for line in out.splitlines():
        m = ERROR.match(line.strip())
        if not m:
            if " error " in line:
                other.append(line.strip())
            continue
        rel = os.path.relpath(m.group(1), root)
        part = rel.split("/")[0]
        if part in auto and rel not in found and rel not in kept[part]:
            found[rel] = f"{m.group(2)}: {m.group(3)}"
    print(f"round {round}: {len(found)} files with errors", flush=True)
    if not found:
        if other:
            print("errors outside the files:\n" + "\n".join(sorted(set(other))[:50]))
            sys.exit(1)
        break
    for rel, reason in found.items():
        auto[rel.split("/")[0]][rel] = reason[:300]
    for part in parts:
        write(part, {**auto[part], **kept[part]})
print("build clean")
