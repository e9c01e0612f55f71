using System;
using System.ComponentModel;

namespace PaintDotNet.Avif;

/// <summary>
/// The older form of the add-in's strings interface, kept for add-ins built against it.
/// </summary>
[Obsolete]
[EditorBrowsable(EditorBrowsableState.Never)]
public interface IAvifFileTypeStrings
{
    string? TryGetString(AvifFileTypeStringNames name);
}
