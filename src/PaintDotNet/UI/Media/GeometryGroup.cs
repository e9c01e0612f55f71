using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Defines a composite geometry.
    /// </summary>
    /// <seealso cref="Geometry" />
    [ContentProperty(nameof(Children))]
    public sealed class GeometryGroup : Geometry
    {
        /// <summary>
        /// Identifies the <see cref="Children"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildrenProperty = DependencyProperty.Register(
            nameof(Children),
            typeof(GeometryCollection),
            typeof(GeometryGroup),
            new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="FillRule"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FillRuleProperty = DependencyProperty.Register(
            nameof(FillRule),
            typeof(FillRule),
            typeof(GeometryGroup),
            new PropertyMetadata(FillRule.EvenOdd));

        /// <summary>
        /// Creates a new <see cref="GeometryGroup"/> instance.
        /// </summary>
        public GeometryGroup()
        {
            // Every constructor assigns a non-null collection, which keeps the Children getter's
            // NotNull check from throwing on any constructed group.
            this.Children = new GeometryCollection();
        }

        /// <summary>
        /// Creates a new <see cref="GeometryGroup"/> with the specified child geometry.
        /// </summary>
        /// <param name="child">The child geometry.</param>
        public GeometryGroup(Geometry child)
        {
            // Capacity 1 matches the single child, so adding it does not grow the backing store.
            this.Children = new GeometryCollection(1) { child };
        }

        /// <summary>
        /// Creates a new <see cref="GeometryGroup"/> with the specified child geometries.
        /// </summary>
        /// <param name="children">The child geometries.</param>
        public GeometryGroup(IEnumerable<Geometry> children)
        {
            this.Children = new GeometryCollection(children);
        }

        /// <summary>
        /// Creates a new <see cref="GeometryGroup"/> with the specified child geometries.
        /// </summary>
        /// <param name="children">The child geometries.</param>
        public GeometryGroup(params ReadOnlySpan<Geometry> children)
        {
            this.Children = new GeometryCollection(children);
        }

        /// <summary>
        /// Creates a new <see cref="GeometryGroup"/> with the specified child geometry and transform.
        /// </summary>
        /// <param name="transform">The transformation to apply to this geometry.</param>
        /// <param name="child">The geometry to hold in this geometry group.</param>
        public GeometryGroup(Transform transform, Geometry child)
        {
            this.Transform = transform;
            this.Children = new GeometryCollection(1) { child };
        }

        /// <summary>
        /// Creates a new <see cref="GeometryGroup"/> with the specified child geometries and transform.
        /// </summary>
        /// <param name="transform">The transformation to apply to this geometry.</param>
        /// <param name="children">The geometries to hold in this geometry group.</param>
        public GeometryGroup(Transform transform, params Geometry[] children)
        {
            this.Transform = transform;
            this.Children = new GeometryCollection(children);
        }

        /// <summary>
        /// Creates a new <see cref="GeometryGroup"/> with the specified child geometries and transform.
        /// </summary>
        /// <param name="transform">The transformation to apply to this geometry.</param>
        /// <param name="children">The geometries to hold in this geometry group.</param>
        public GeometryGroup(Transform transform, IEnumerable<Geometry> children)
        {
            this.Transform = transform;
            this.Children = new GeometryCollection(children);
        }

        /// <summary>
        /// Freezable cloning requires a new empty group here; the cloned Children collection is
        /// assigned after construction, replacing the one the constructor created.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new GeometryGroup();
        }

        /// <summary>
        /// Every child is trimmed before the group's own state, and null entries are skipped.
        /// </summary>
        private protected override void OnTrim()
        {
            GeometryCollection? children = this.Children;
            if (children is not null)
            {
                int count = children.Count;
                for (int i = 0; i < count; ++i)
                {
                    Geometry? child = children[i];
                    if (child is not null)
                    {
                        child.Trim();
                    }
                }
            }

            base.OnTrim();
        }

        private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
        {
            IDirect2DFactory direct2DFactory = services.GetRequiredService<IDirect2DFactory>();
            IResourceCache cache = services.GetRequiredService<IResourceCache>();

            // An empty group, meaning every child is null or empty, yields an empty geometry and
            // never rents the pooled array.
            if (this.IsEmpty)
            {
                return direct2DFactory.CreateEmptyGeometry();
            }

            GeometryCollection children = this.Children;
            int childCount = children.Count;
            // Rent can return an array longer than childCount, so only the first validChildCount
            // entries are passed on, through the slice.
            IGeometry[] childGeometries = ArrayPool<IGeometry>.Shared.Rent(childCount);
            int validChildCount = 0;

            for (int i = 0; i < childCount; ++i)
            {
                Geometry? child = children[i];

                if (child is not null)
                {
                    // Null children are skipped and the remaining ones are packed to the front.
                    // For example, with children [a, null, b] the array gets a at 0 and b at 1,
                    // and validChildCount is 2.
                    childGeometries[validChildCount] = cache.GetCachedOrCreateResource(child);
                    ++validChildCount;
                }
            }

            // Each child resource comes from the cache keyed on that child, so a child geometry
            // shared by several groups is created only once.
            IGeometryGroup geometryGroup = direct2DFactory.CreateGeometryGroup(
                (FillMode)this.FillRule,
                childGeometries.AsSpan().Slice(0, validChildCount));

            // The array is cleared on return so the pool does not keep the child geometries
            // reachable.
            ArrayPool<IGeometry>.Shared.Return(childGeometries, clearArray: true);
            return geometryGroup;
        }

        /// <summary>
        /// This is true when any non-null child may have hollow segments, and false when there are
        /// no children.
        /// </summary>
        public override bool MayHaveHollowSegments()
        {
            GeometryCollection? children = this.Children;

            if (children is null)
            {
                return false;
            }

            foreach (Geometry? child in children)
            {
                if (child is not null && child.MayHaveHollowSegments())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Gets the regular axis-aligned bounding box that encloses the Geometry.</summary>
        /// <returns>A <see cref="RectDouble" /> that represents the smallest standard bounding box that encloses this geometry.</returns>
        public override RectDouble Bounds
        {
            get
            {
                // A non-identity transform can rotate or skew the children, so their untransformed
                // bounds cannot simply be unioned; the base computes the bounds instead.
                if (!this.Transform.IsIdentity)
                {
                    return base.Bounds;
                }

                GeometryCollection? children = this.Children;

                if (children is null)
                {
                    return RectDouble.Empty;
                }

                // Nullable so the first child's bounds seed the union; otherwise an empty starting
                // rectangle would be mixed into the union.
                RectDouble? unionBounds = null;
                int count = children.Count;
                for (int i = 0; i < count; ++i)
                {
                    Geometry? child = children[i];
                    if (child is not null)
                    {
                        unionBounds = unionBounds is RectDouble unionBounds1
                            ? RectDouble.Union(unionBounds1, child.Bounds)
                            : child.Bounds;
                    }
                }

                // With no non-null children the result is RectDouble.Empty.
                return unionBounds ?? RectDouble.Empty;
            }
        }

        /// <summary>Gets a value that indicates whether the geometry represents the empty path.</summary>
        /// <returns>
        ///   <see langword="true" /> if the geometry is the empty path; otherwise, <see langword="false" />.</returns>
        public override bool IsEmpty
        {
            get
            {
                GeometryCollection? children = this.Children;

                if (children is null)
                {
                    return true;
                }

                int count = children.Count;
                for (int i = 0; i < count; ++i)
                {
                    Geometry? child = children[i];
                    // A null child or an empty child does not make the group non-empty, so a group
                    // of only nulls counts as empty.
                    if (child is not null && !child.IsEmpty)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>Gets a value that indicates whether the geometry defines an infinite area that covers the 2-D plane.</summary>
        /// <value>
        ///   <see langword="true" /> if the geometry defines an infinite area that covers the 2-D plane; otherwise, <see langword="false" />.
        /// </value>
        public override bool IsInfinite
        {
            get
            {
                GeometryCollection? children = this.Children;

                if (children is null)
                {
                    return false;
                }

                int count = children.Count;
                for (int i = 0; i < count; ++i)
                {
                    Geometry? child = children[i];
                    // A single infinite child is enough to make the whole group infinite.
                    if (child is not null && child.IsInfinite)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value that returns whether the path of a geometry may have any curved segments.
        /// </summary>
        /// <returns>
        /// <see langword="true" /> if the path might have curved segments; otherwise <see langword="false" />.
        /// </returns>
        public override bool MayHaveCurves()
        {
            GeometryCollection? children = this.Children;

            if (children is not null)
            {
                int count = children.Count;
                for (int i = 0; i < count; ++i)
                {
                    Geometry? child = children[i];
                    if (child is not null && child.MayHaveCurves())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>Gets or sets the <see cref="GeometryCollection" /> that specifies the operation to perform on the target geometry.</summary>
        /// <returns>The <see cref="GeometryCollection" /> used to specify the geometries for the desired geometry operation. The default is <see langword="null" />.</returns>
        [DisallowNull]
        public GeometryCollection? Children
        {
            // The getter throws if the value is ever null, even though the property type is
            // declared nullable.
            get => (GeometryCollection?)this.GetValue(ChildrenProperty).NotNull();
            set => this.SetValue(ChildrenProperty, value.NotNull());
        }

        /// <summary>
        /// Gets or sets a value that specifies how the intersecting areas of <see cref="GeometryGroup" /> objects contained in the
        /// <see cref="Children" /> collection are combined. This is a dependency property.
        /// </summary>
        /// <value>The <see cref="FillRule" /> that specifies how the intersecting areas are combined.</value>
        /// <seealso cref="DependencyProperty" />
        [DisallowNull]
        public FillRule FillRule
        {
            get => (FillRule)this.GetValue(FillRuleProperty).NotNull();
            // The enum is boxed through GetBoxed before it is stored in the property.
            set => this.SetValue(FillRuleProperty, value.GetBoxed());
        }
    }
}
