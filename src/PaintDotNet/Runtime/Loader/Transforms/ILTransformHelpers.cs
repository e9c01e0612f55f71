using System.Text.RegularExpressions;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// Patterns shared by the IL transforms. They read the disassembler's listing with tokens, where a
/// reference reads ".assembly extern /*23000001*/ Name" and a type in it "[Name/*23000001*/]Type/*01000002*/".
/// </summary>
internal static class ILTransformHelpers
{
    /// <summary>
    /// Matches an assembly reference's first line: group 1 is its ordinal (the token in the
    /// comment, "xxxxxxxx" for one added by a transform), group 2 its name without quotes.
    /// </summary>
    public static readonly Regex AssemblyRefRegex = new Regex(
        @"^\s*\.assembly\s+extern\s+(?:retargetable\s+)?/\*([0-9A-Fa-fx]{8})\*/\s+'?(.+?)'?\s*$",
        RegexOptions.CultureInvariant);
}
