using System.Collections.Generic;

namespace PaintDotNet.Runtime.Loader;

/// <summary>
/// Defines a single-use, stateful object that can transform a stream of IL instructions.
/// </summary>
internal interface IILTransform
{
    /// <summary>
    /// Transforms a stream of IL instructions.
    /// </summary>
    /// <param name="ilLines">If indentation is important for the IL parsing and transformation, then
    /// callers should ensure that the string instances are not interned, as implementations may take
    /// steps to determine indentation.
    /// </param>
    IEnumerable<string> Transform(IEnumerable<string> ilLines);
}
