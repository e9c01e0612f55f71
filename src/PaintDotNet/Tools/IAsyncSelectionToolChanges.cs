/*
 * Holds cached selection geometry, which may be set to null. TryGetCachedSelectionGeometry returns
 * a non-null out value whenever it returns true.
 */
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Tools;

internal interface IAsyncSelectionToolChanges
{
    void SetCachedSelectionGeometry(GeometryList? selectionGeometry);
    bool TryGetCachedSelectionGeometry([NotNullWhen(true)] out GeometryList? selectionGeometry);
}
