/*
 * Composes IL text rewrites into a pipeline, where each transform receives the line sequence
 * produced by the one before it, in the order added. Transforms may be objects or plain functions,
 * and functions are wrapped to fit the same interface. The list stays mutable, so transforms added
 * after construction join the end of the chain.
 */
using System.Collections.Generic;

namespace PaintDotNet.Runtime.Loader;

internal sealed class CombinedILTransform : IILTransform
{
    /// <summary>
    /// Adapts a function to IILTransform so both Add overloads can share one list.
    /// </summary>
    private sealed class DelegateTransform(
        Func<IEnumerable<string>, IEnumerable<string>> transformFunc)
        : IILTransform
    {
        public IEnumerable<string> Transform(IEnumerable<string> ilLines) => transformFunc(ilLines);
    }

    private readonly List<IILTransform> transforms;

    public CombinedILTransform()
    {
        this.transforms = [];
    }

    public CombinedILTransform(IEnumerable<IILTransform> transforms)
    {
        this.transforms = [.. transforms];
    }

    public void Add(IILTransform transform) => this.transforms.Add(transform);

    public void Add(Func<IEnumerable<string>, IEnumerable<string>> transformFunc) =>
        this.transforms.Add(new DelegateTransform(transformFunc));

    public IEnumerable<string> Transform(IEnumerable<string> ilLines)
    {
        foreach (IILTransform transform in this.transforms)
        {
            // With transforms A then B, the result is B(A(lines)). With no transforms, the input
            // sequence is returned unchanged.
            ilLines = transform.Transform(ilLines);
        }

        return ilLines;
    }
}
