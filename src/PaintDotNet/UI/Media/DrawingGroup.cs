/*
 * Renders a list of child drawings under one optional clip geometry and one transform, and
 * computes its own clip for Drawing.Bounds. OnRender pushes the group clip as a layer first, then
 * applies the transform, and renders each child with the drawing state saved and restored around
 * it. CreateClip mirrors that order: it unions the children's clips, transforms the union, and
 * only then intersects with the untransformed group clip. Intermediate union geometries are marked
 * with a private attached property so they can be trimmed when they are discarded.
 */
using System.Windows;
using System.Windows.Markup;
using PaintDotNet.Collections;
using System;
using System.Collections.Generic;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.UI.Media;

[ContentProperty(nameof(Children))]
internal sealed class DrawingGroup
    : Drawing
{
    public static readonly DependencyProperty ChildrenProperty = DependencyProperty.Register(
        nameof(Children),
        typeof(DrawingCollection),
        typeof(DrawingGroup),
        new PropertyMetadata(
            null));

    /// <summary>
    /// Defaults to the infinite geometry, which OnRender treats as no clip at all.
    /// </summary>
    public static readonly DependencyProperty ClipGeometryProperty = DependencyProperty.Register(
        nameof(ClipGeometry),
        typeof(Geometry),
        typeof(DrawingGroup),
        new PropertyMetadata(
            Geometry.Infinite,
            null,
            Geometry.CoerceGeometryPropertyInfiniteCallback));

    /// <summary>
    /// The transform of this <see cref="DrawingGroup"/> as a whole.
    /// </summary>
    public static readonly DependencyProperty TransformProperty = DependencyProperty.Register(
        nameof(Transform),
        typeof(Transform),
        typeof(DrawingGroup),
        new PropertyMetadata(
            Transform.Identity,
            null,
            Transform.CoerceTransformPropertyCallback));

    public DrawingGroup()
    {
        this.Children = new();
    }

    public DrawingGroup(IEnumerable<Drawing> children)
    {
        this.Children = new(children);
    }

    public DrawingGroup(params ReadOnlySpan<Drawing> children)
    {
        this.Children = new(children);
    }

    protected override Freezable CreateInstanceCore()
    {
        return new DrawingGroup();
    }

    protected override void OnRender(IDrawingContext dc)
    {
        DrawingCollection? children = this.Children;

        // An absent or empty child list, or an empty clip, draws nothing.
        if (children is null)
        {
            return;
        }

        int childCount = children.Count;
        if (childCount == 0)
        {
            return;
        }

        Geometry clipGeometry = this.ClipGeometry;
        if (clipGeometry.IsEmpty)
        {
            return;
        }

        bool popClipGeometry = false;
        // An infinite clip needs no layer; any other clip is pushed as a layer with the context's
        // current antialias mode and popped after the children.
        if (!clipGeometry.IsInfinite)
        {
            dc.PushLayer(
                RectDouble.Infinite,
                clipGeometry,
                dc.AntialiasMode);

            popClipGeometry = true;
        }

        Matrix3x2Double transformMatrix = this.Transform.Value;
        // The group transform is pushed after the layer, so the clip geometry sits in the
        // coordinates outside the transform; CreateClip relies on the same order.
        using (PushTransformScope transformScope = dc.UseTransform((Matrix3x2Float)transformMatrix))
        {
            IDrawingStateBlock? dsb = null;
            for (int i = 0; i < childCount; ++i)
            {
                Drawing? drawing = children[i];
                if (drawing is not null)
                {
                    // The state block is created lazily on the first non-null child, so a list
                    // holding only null entries saves nothing.
                    dsb ??= dc.SaveDrawingState();
                    drawing.Render(dc);
                    // Restoring after each child keeps state that one child changes from leaking
                    // into its siblings.
                    dc.RestoreDrawingState(dsb);
                }
            }

            DisposableUtil.Free(ref dsb);
        }

        if (popClipGeometry)
        {
            dc.PopLayer();
        }
    }

    /// <summary>
    /// Private attached flag marking the CombinedGeometry objects that GeometryUnion created, so
    /// only those are trimmed and never a child's own clip.
    /// </summary>
    private static readonly DependencyProperty IsTempForUnionProperty = DependencyProperty.RegisterAttached(
        "IsTempForUnion",
        typeof(bool),
        typeof(DrawingGroup),
        new PropertyMetadata(
            BooleanUtil.GetBoxed(false)));

    private static bool GetIsTempForUnion(Geometry target)
    {
        return (bool)target.GetValue(IsTempForUnionProperty).NotNull();
    }

    private static void SetIsTempForUnion(Geometry target, bool value)
    {
        target.SetValue(IsTempForUnionProperty, value.GetBoxed());
    }

    /// <summary>
    /// Cleans up 'target' if it is a CombinedGeometry that was created by GeometryUnion.
    /// </summary>
    private static void CleanIfIsTempForUnion(Geometry target)
    {
        if (target is not null)
        {
            if (GetIsTempForUnion(target))
            {
                // Only flagged geometries are trimmed; clips owned by children are left untouched.
                target.Trim();
            }
        }
    }

    /// <summary>
    /// Combines 'first' and 'second' using GeometryCombineMode.Union, and assigns the IsTempForUnion
    /// attached property so that the cleanup functions know what to trim.
    /// </summary>
    private static Geometry GeometryUnion(Geometry first, Geometry second)
    {
        first ??= Geometry.Empty;
        second ??= Geometry.Empty;

        // Infinite wins when either input is infinite, since the union of anything with infinity
        // is infinite.
        if (first.IsInfinite || second.IsInfinite)
        {
            CleanIfIsTempForUnion(first);
            CleanIfIsTempForUnion(second);
            return Geometry.Infinite;
        }
        else if (first.IsEmpty && second.IsEmpty)
        {
            CleanIfIsTempForUnion(first);
            CleanIfIsTempForUnion(second);
            return Geometry.Empty;
        }
        else if (first.IsEmpty)
        {
            // An empty side contributes nothing, so the other side is returned as is and only the
            // empty one is cleaned.
            CleanIfIsTempForUnion(first);
            return second;
        }
        else if (second.IsEmpty)
        {
            CleanIfIsTempForUnion(second);
            return first;
        }
        else
        {
            // Two non-empty, finite inputs become a new union; with child clips A, B and C the
            // loop in CreateClip builds Union(Union(A, B), C), and each intermediate stays
            // flagged.
            CombinedGeometry result = new(GeometryCombineMode.Union, first, second);

            SetIsTempForUnion(result, true);

            return result;
        }
    }

    /// <summary>
    /// The clip is the union of child clips, transformed by the group transform, then intersected
    /// with the group clip.
    /// </summary>
    protected override Geometry CreateClip()
    {
        DrawingCollection? children = this.Children;

        // No children means no drawn area, whatever the group clip is.
        if (children is null || !children.Any())
        {
            return Geometry.Empty;
        }

        Geometry groupClip = this.ClipGeometry;
        // An empty group clip hides everything, so the children's clips are not computed.
        if (groupClip.IsEmpty)
        {
            return Geometry.Empty;
        }

        // Union the clips of the children together.
        Geometry result = Geometry.Empty;
        foreach (Drawing child in children)
        {
            Geometry childClip = child.GetClip();
            // Starting from empty, the first child's clip comes back unchanged and later ones are
            // combined with it.
            result = GeometryUnion(result, childClip);
        }

        // Cleaning covers a flagged union that reports itself empty before the shared empty
        // geometry is returned.
        if (result.IsEmpty)
        {
            CleanIfIsTempForUnion(result);
            return Geometry.Empty;
        }

        Transform transform = this.Transform;
        if (groupClip.IsInfinite)
        {
            if (transform.IsIdentity)
            {
                // The union is handed to the caller as the clip itself, so the flag is removed to
                // keep later cleanups from trimming it.
                if (GetIsTempForUnion(result))
                {
                    result.ClearValue(IsTempForUnionProperty);
                }

                return result;
            }
            else
            {
                // With an infinite group clip, the transformed union is the whole clip.
                return result.GetTransformedGeometry(transform.Value);
            }
        }
        else
        {
            // Only the children's union is transformed; the group clip stays untransformed,
            // matching OnRender, which pushes the layer before the transform.
            return new CombinedGeometry(GeometryCombineMode.Intersect, result.GetTransformedGeometry(transform.Value), groupClip);
        }
    }

    public DrawingCollection Children
    {
        get => (DrawingCollection)GetValue(ChildrenProperty).NotNull();
        set => SetValue(ChildrenProperty, value.NotNull());
    }

    public Geometry ClipGeometry
    {
        get => (Geometry)GetValue(ClipGeometryProperty).NotNull();
        set => SetValue(ClipGeometryProperty, value.NotNull());
    }

    /// <summary>
    /// Gets of sets the Transform of this DrawingGroup as a whole.
    /// </summary>
    public Transform Transform
    {
        get => (Transform)GetValue(TransformProperty).NotNull();
        set => SetValue(TransformProperty, value.NotNull());
    }
}
