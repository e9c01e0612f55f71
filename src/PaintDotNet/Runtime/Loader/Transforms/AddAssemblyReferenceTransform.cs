using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// Adds an assembly reference to the listing, so the other transforms can point type and method
/// references at that assembly: "[Name/*xxxxxxxx*/]Type". The reference goes before the first
/// assembly reference (or before the assembly's own declaration when there is none); a listing
/// that already references the assembly is left as it is.
/// </summary>
internal sealed class AddAssemblyReferenceTransform
    : IILTransform
{
    private readonly string assemblyName;
    private readonly Version assemblyVersion;

    public AddAssemblyReferenceTransform(string assemblyName, Version assemblyVersion)
    {
        this.assemblyName = assemblyName;
        this.assemblyVersion = assemblyVersion;
    }

    public IEnumerable<string> Transform(IEnumerable<string> ilLines)
    {
        List<string> lines = [.. ilLines];

        int insertIndex = -1;
        for (int i = 0; i < lines.Count; ++i)
        {
            Match match = ILTransformHelpers.AssemblyRefRegex.Match(lines[i]);
            if (match.Success)
            {
                if (match.Groups[2].Value.Equals(this.assemblyName, StringComparison.OrdinalIgnoreCase))
                {
                    return lines;
                }

                if (insertIndex < 0)
                {
                    insertIndex = i;
                }
            }
        }

        if (insertIndex < 0)
        {
            insertIndex = lines.FindIndex(line => line.TrimStart().StartsWith(".assembly ", StringComparison.Ordinal));
            if (insertIndex < 0)
            {
                throw new FormatException("Could not find where to add the assembly reference to " + this.assemblyName);
            }
        }

        Version v = this.assemblyVersion;
        lines.InsertRange(insertIndex,
        [
            $".assembly extern /*xxxxxxxx*/ '{this.assemblyName}'",
            "{",
            $"  .ver {Math.Max(0, v.Major)}:{Math.Max(0, v.Minor)}:{Math.Max(0, v.Build)}:{Math.Max(0, v.Revision)}",
            "}",
        ]);

        return lines;
    }
}
