#!/usr/bin/env python3
"""Brings every excluded file back into the build, then leaves out again those with errors until the build is clean.

The program has two lists of the files it leaves out, one a line with the reason behind it:
left-out.props, written by hand and kept, and excluded.props, which this script makes anew on each
run from the first error that the compiler gives for each file.
Run from the repository's root: python3 scripts/update-excluded.py
"""
import os, re, subprocess, sys
from xml.sax.saxutils import escape

root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
ERROR = re.compile(r"^(/[^(]+\.cs)\(\d+,\d+\): error (CS\d+): (.*?)(?: \[[^\]]*\])?$")


def write(entries):
    lines = ["<Project>", "  <!-- Files that do not compile yet, each with its first error;",
             "       made by scripts/update-excluded.py -->", "  <ItemGroup>"]
    for path in sorted(entries):
        lines.append(f'    <Compile Remove="{path}" /> <!-- {entries[path]} -->')
    lines += ["  </ItemGroup>", "</Project>", ""]
    with open(os.path.join(root, "excluded.props"), "w", encoding="utf-8") as f:
        f.write("\n".join(lines))


def read():
    path = os.path.join(root, "excluded.props")
    entries = {}
    if os.path.exists(path):
        with open(path, encoding="utf-8") as f:
            for m in re.finditer(r'<Compile Remove="([^"]+)" /> <!-- (.*) -->', f.read()):
                entries[m.group(1)] = m.group(2)
    return entries


def build():
    out = subprocess.run(["dotnet", "build", "Editor.csproj", "--no-restore", "-nologo", "-v:q",
                          "-clp:NoSummary;ErrorsOnly"], cwd=root, capture_output=True, text=True).stdout
    found = {}
    for line in out.splitlines():
        m = ERROR.match(line.strip())
        if m:
            found.setdefault(os.path.relpath(m.group(1), root), f"{m.group(2)}: {m.group(3)}")
    return found


def encode(reason):
    return escape(reason[:300]).replace("--", "&#45;&#45;")


# Every excluded file is brought back at once; those that fail go out again with their current first
# error, round by round, until the build is clean. A file that was in the build never goes out: where
# one fails, the brought-back file that broke it (the other declaration of an ambiguous name, or a
# fragment of the same class) goes out again instead, or, where none is found, all that are still
# being tried. (The compiler reports some errors only once others are gone, hence the rounds.)
saved = read()
auto = {}
trying = set(saved)
write({})

subprocess.run(["dotnet", "restore", "Editor.csproj", "-v:q"], cwd=root, check=True, capture_output=True)
for round in range(1, 100):
    found = build()
    failed = [rel for rel in found if rel in trying]
    broken = [rel for rel in found if rel not in trying]
    print(f"round {round}: {len(failed)} brought-back files fail, {len(broken)} other files fail", flush=True)
    if not found:
        break
    if broken and not failed:
        culprits = set()
        for rel in broken:
            m = re.search(r"'(\w+)' is an ambiguous reference", found[rel])
            for tried in trying:
                with open(os.path.join(root, tried), encoding="utf-8", errors="replace") as f:
                    text = f.read()
                if m and re.search(r"\b(class|struct|interface|enum|record)\s+%s\b" % m.group(1), text):
                    culprits.add(tried)
                if (os.path.dirname(tried) == os.path.dirname(rel)
                        and os.path.basename(tried).split(".")[0] == os.path.basename(rel).split(".")[0]):
                    culprits.add(tried)
        if not culprits:
            print("other files fail:\n" + "\n".join(f"{rel}: {found[rel]}" for rel in broken))
            culprits = set(trying)
        for rel in culprits:
            auto[rel] = saved[rel]
        trying -= culprits
    for rel in failed:
        auto[rel] = encode(found[rel])
        trying.discard(rel)
    write(auto)
print(f"build clean; {len(trying)} files brought back")
