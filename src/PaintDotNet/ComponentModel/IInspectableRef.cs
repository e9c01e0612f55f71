using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ComponentModel;

// Members as forwarded by IInspectableRefProxy.cs.
public interface IInspectableRef
    : IObjectRef
{
    string RuntimeClassName { get; }
}
