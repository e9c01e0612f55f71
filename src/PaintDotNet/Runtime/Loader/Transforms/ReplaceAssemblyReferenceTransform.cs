using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// Points an assembly reference of the listing at another assembly: the reference's declaration
/// takes the new name (without the old one's public key token and hash, which the new assembly does
/// not have), and every type reference into it, "[OldName/*ordinal*/]Type", names the new one.
/// </summary>
internal sealed class ReplaceAssemblyReferenceTransform
    : IILTransform
{
    private readonly string oldAssemblyName;
    private readonly string newAssemblyName;

    public ReplaceAssemblyReferenceTransform(string oldAssemblyName, string newAssemblyName)
    {
        this.oldAssemblyName = oldAssemblyName;
        this.newAssemblyName = newAssemblyName;
    }

    public IEnumerable<string> Transform(IEnumerable<string> ilLines)
    {
        string oldTypeRefText = "[" + this.oldAssemblyName + "/*";
        string newTypeRefText = "[" + this.newAssemblyName + "/*";
        bool inReplacedDeclaration = false;

        foreach (string line in ilLines)
        {
            Match match = ILTransformHelpers.AssemblyRefRegex.Match(line);
            if (match.Success)
            {
                inReplacedDeclaration = match.Groups[2].Value.Equals(this.oldAssemblyName, StringComparison.OrdinalIgnoreCase);
                if (inReplacedDeclaration)
                {
                    yield return $".assembly extern /*{match.Groups[1].Value}*/ '{this.newAssemblyName}'";
                    continue;
                }
            }
            else if (inReplacedDeclaration)
            {
                string trimmed = line.TrimStart();
                if (trimmed.StartsWith('}'))
                {
                    inReplacedDeclaration = false;
                }
                else if (trimmed.StartsWith(".publickeytoken", StringComparison.Ordinal)
                    || trimmed.StartsWith(".hash", StringComparison.Ordinal))
                {
                    continue;
                }
            }

            yield return line.Replace(oldTypeRefText, newTypeRefText, StringComparison.OrdinalIgnoreCase);
        }
    }
}
