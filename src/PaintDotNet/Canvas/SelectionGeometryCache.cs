/*
 * Turns a selection snapshot's plain and pixelated geometry lists into Direct2D geometries on
 * first request and keeps them for reuse. The constructor takes its own factory reference and
 * wraps each conversion in a lazy result, which the properties expose. Nothing is built until one
 * is read, and disposal releases only the geometries that were actually built, then the factory
 * reference.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Functional;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Canvas;

internal sealed class SelectionGeometryCache
    : Disposable
{
    IDirect2DFactory? factory;
    SelectionSnapshot? selectionSnapshot;

    LazyResult<IGeometry?> geometry;
    LazyResult<IGeometry?> pixelatedGeometry;

    public SelectionGeometryCache(
        IDirect2DFactory factory,
        SelectionSnapshot selectionSnapshot)
    {
        this.factory = factory.CreateRef();
        this.selectionSnapshot = selectionSnapshot;

        this.geometry = LazyResult.New(
            () => selectionSnapshot.GeometryList.Value.ToDirect2DGeometry(this.factory, FillMode.Alternate, FigureBegin.Filled, FigureEnd.Closed));

        this.pixelatedGeometry = LazyResult.New(
            () => selectionSnapshot.PixelatedGeometryList.Value.ToDirect2DGeometry(this.factory, FillMode.Alternate, FigureBegin.Filled, FigureEnd.Closed));

        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        this.selectionSnapshot = null;

        if (disposing)
        {
            LazyResult<IGeometry?>? geometry = this.geometry;
            this.geometry = null!;
            // Checking IsEvaluated avoids running a conversion only to dispose its result.
            if (geometry != null && geometry.IsEvaluated)
            {
                geometry.Value?.Dispose();
            }

            LazyResult<IGeometry?>? pixelatedGeometry = this.pixelatedGeometry;
            this.pixelatedGeometry = null!;
            if (pixelatedGeometry != null && pixelatedGeometry.IsEvaluated)
            {
                pixelatedGeometry.Value?.Dispose();
            }
        }

        DisposableUtil.Free(ref this.factory, disposing);

        base.Dispose(disposing);
    }

    public SelectionSnapshot? SelectionSnapshot => this.selectionSnapshot;
    public Result<IGeometry?> Geometry => this.geometry;
    public Result<IGeometry?> PixelatedGeometry => this.pixelatedGeometry;
}
