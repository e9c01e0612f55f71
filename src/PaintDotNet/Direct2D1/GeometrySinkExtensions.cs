/*
 * Overloads that add segments to a geometry sink. Each packs loose coordinates or points into the
 * sink's segment structs (ArcFloat, BezierFloat, QuadraticBezierFloat) or into a Point2Float, then
 * forwards them. The array overloads of AddQuadraticBeziers check the range, pin the array and
 * pass a pointer plus a count. The span overload pins the span directly.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1;

internal static class GeometrySinkExtensions
{
    public static void AddArc(
        this IGeometrySink geometrySink, 
        float x, 
        float y, 
        float width, 
        float height, 
        float rotationAngle, 
        SweepDirection sweepDirection, 
        ArcSize arcSize)
    {
        // x and y become the Point2Float, and width and height the SizeFloat, passed to the
        // overload below.
        AddArc(
            geometrySink, 
            new(x, y), 
            new(width, height), 
            rotationAngle, 
            sweepDirection, 
            arcSize);
    }

    public static void AddArc(
        this IGeometrySink geometrySink,
        Point2Float point,
        SizeFloat size,
        float rotationAngle,
        SweepDirection sweepDirection,
        ArcSize arcSize)
    {
        var arc = new ArcFloat(point, size, rotationAngle, sweepDirection, arcSize);
        geometrySink.AddArc(arc);
    }

    public static void AddBezier(
        this IGeometrySink geometrySink,
        Point2Float point1,
        Point2Float point2,
        Point2Float point3)
    {
        var bezier = new BezierFloat(point1, point2, point3);
        geometrySink.AddBezier(bezier);
    }

    public static void AddLine(
        this IGeometrySink geometrySink,
        float x,
        float y)
    {
        geometrySink.AddLine(new Point2Float(x, y));
    }

    public static void AddQuadraticBezier(
        this IGeometrySink geometrySink,
        Point2Float pt1,
        Point2Float pt2)
    {
        geometrySink.AddQuadraticBezier(new QuadraticBezierFloat(pt1, pt2));
    }

    public unsafe static void AddQuadraticBeziers(
       this IGeometrySink geometrySink,
       QuadraticBezierFloat[] beziers,
       int startIndex,
       int length)
    {
        // The first Check throws on a null array before the range check reads beziers.Length.
        Validate.Begin()
            .IsNotNull(beziers, nameof(beziers))
            .Check()
            .IsRangeValid(beziers.Length, startIndex, length, nameof(beziers))
            .Check();

        // Pinning stops the GC from moving the array while the sink reads through the pointer. For
        // an empty array, fixed yields a null pointer.
        fixed (QuadraticBezierFloat* ptr = beziers)
        {
            // The pointer is offset by startIndex. For example, startIndex 2 and length 3 hand the
            // sink elements 2, 3 and 4.
            geometrySink.AddQuadraticBeziers(ptr + startIndex, length);
        }
    }

    public static void AddQuadraticBeziers(
        this IGeometrySink geometrySink,
        params QuadraticBezierFloat[] beziers)
    {
        AddQuadraticBeziers(geometrySink, beziers, 0, beziers.Length);
    }

    public unsafe static void AddQuadraticBeziers(
        this IGeometrySink geometrySink,
        ReadOnlySpan<QuadraticBezierFloat> beziers)
    {
        // An empty span's GetPinnableReference is a null reference, so the sink gets a null
        // pointer with count 0.
        fixed (QuadraticBezierFloat* ptr = &beziers.GetPinnableReference())
        {
            geometrySink.AddQuadraticBeziers(ptr, beziers.Length);
        }
    }
}
