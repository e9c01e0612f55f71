/*
 * Rewrites disassembled IL text so that references to one type in one assembly point at a type in
 * another assembly. Transform first finds the ordinal the IL listing gives the old assembly
 * reference, then replaces each exact bracketed reference on every line.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PaintDotNet.Runtime.Loader.Transforms;

internal sealed class ReplaceTypeReferenceTransform
    : IILTransform
{
    private readonly string oldAssemblyName;
    private readonly string oldTypeName;
    private readonly string newAssemblyName;
    private readonly string newTypeName;

    public ReplaceTypeReferenceTransform(string oldAssemblyName, string oldTypeName, string newAssemblyName, string newTypeName)
    {
        this.oldAssemblyName = oldAssemblyName;
        this.oldTypeName = oldTypeName;
        this.newAssemblyName = newAssemblyName;
        this.newTypeName = newTypeName;
    }

    public IEnumerable<string> Transform(IEnumerable<string> ilLines)
    {
        // Transform is an iterator, so this search and the exception below run only once the
        // caller starts enumerating; ilLines is walked twice, once here and once in the loop.
        string? oldAssemblyOrdinal = TryFindAssemblyOrdinal(ilLines, this.oldAssemblyName);

        if (oldAssemblyOrdinal is null)
        {
            throw new FormatException("Could not find assembly ordinal for " + this.oldAssemblyName);
        }

        string oldText = $"[{this.oldAssemblyName}/*{oldAssemblyOrdinal}*/]{this.oldTypeName}/*";
        string newText = $"[{this.newAssemblyName}/*xxxxxxxx*/]{this.newTypeName}/*";

        foreach (string line in ilLines)
        {
            // Matching ignores case, and lines without the token pass through unchanged.
            string newLine = line.Replace(oldText, newText, StringComparison.OrdinalIgnoreCase);

            yield return newLine;
        }
    }

    private static string? TryFindAssemblyOrdinal(IEnumerable<string> ilLines, string assemblyName)
    {
        foreach (string ilLine in ilLines)
        {
            Match match = ILTransformHelpers.AssemblyRefRegex.Match(ilLine);

            // Group 2 holds the referenced assembly name and group 1 its ordinal; the first
            // matching reference wins.
            if (match.Success && match.Groups[2].Value.Equals(assemblyName, StringComparison.OrdinalIgnoreCase))
            {
                return match.Groups[1].Value;
            }
        }

        return null;
    }
}
