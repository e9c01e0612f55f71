#!/usr/bin/env python3
"""Brings every file back into the build, then leaves out those with errors until the build is clean.

Each part has two lists of the files it leaves out, one a line with the reason behind it:
left-out.props, written by hand and kept, and excluded.props, which this script makes anew on each
run from the first error that the compiler gives for each file.
Run from the repository's root: python3 scripts/update-excluded.py
"""
import glob, os, re, subprocess, sys
from xml.sax.saxutils import escape

root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
LINE = re.compile(r'<Compile Remove="([^"]+)" />')
ERROR = re.compile(r"^(/[^(]+\.cs)\(\d+,\d+\): error (CS\d+): (.*?)(?: \[[^\]]*\])?$")


def write(part, entries):
    lines = ["<Project>", "  <!-- Files of this part that do not compile yet, each with its first error;",
             "       made by scripts/update-excluded.py -->", "  <ItemGroup>"]
    for path in sorted(entries):
        reason = escape(entries[path]).replace("--", "&#45;&#45;")
        lines.append(f'    <Compile Remove="{path}" /> <!-- {reason} -->')
    lines += ["  </ItemGroup>", "</Project>", ""]
    with open(os.path.join(root, part, "excluded.props"), "w", encoding="utf-8") as f:
        f.write("\n".join(lines))


parts = sorted(os.path.basename(p) for p in glob.glob(os.path.join(root, "0*_*"))
               if os.path.isdir(p) and not os.path.basename(p).startswith("030_"))  # 030: a program of its own
by_hand = set()
for part in parts:
    path = os.path.join(root, part, "left-out.props")
    if os.path.exists(path):
        with open(path, encoding="utf-8") as f:
            by_hand.update(LINE.findall(f.read()))
auto = {part: {} for part in parts}
for part in parts:
    write(part, {})

subprocess.run(["dotnet", "restore", "Editor.csproj", "-v:q"], cwd=root, check=True, capture_output=True)
for round in range(1, 100):
    out = subprocess.run(["dotnet", "build", "Editor.csproj", "--no-restore", "-nologo", "-v:q",
                          "-clp:NoSummary;ErrorsOnly"], cwd=root, capture_output=True, text=True).stdout
    found, other = {}, []
    for line in out.splitlines():
        m = ERROR.match(line.strip())
        if not m:
            if " error " in line:
                other.append(line.strip())
            continue
        rel = os.path.relpath(m.group(1), root)
        part = rel.split("/")[0]
        if part in auto and rel not in found and rel not in by_hand:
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
        write(part, auto[part])
print("build clean")
