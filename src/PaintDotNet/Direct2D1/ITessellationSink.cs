/*
 * Receives the triangles produced by IGeometry.Tessellate through AddTriangles, followed by Close;
 * callers may supply their own implementation.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1TessellationSink"/>.
/// </summary>
[CustomImplementationAllowed]
[NativeInterface<ID2D1TessellationSink>]
public interface ITessellationSink
    : IObjectRef
{
    void AddTriangles(ReadOnlySpan<Triangle> triangles);

    void Close();
}
