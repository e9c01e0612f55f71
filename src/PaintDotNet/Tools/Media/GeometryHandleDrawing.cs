/*
 * Builds a handle from a supplied unit geometry stroked twice, with a wide background stroke
 * framing a narrower foreground stroke along the same path. The constructor sets up, once, a chain
 * of one-way bindings from this object's dependency properties into child objects it creates. Two
 * scale transforms feed one TransformedGeometry, and both GeometryDrawings share it, each with its
 * own Pen. Changing UnitGeometry, UnitGeometryScale, EffectiveDiameter, Thickness, Background,
 * Foreground or AllowGeometryRealizations reaches the children through those bindings, with no
 * redraw code here.
 */
using PaintDotNet.Collections;
using PaintDotNet.ObjectModel;
using PaintDotNet.UI;
using PaintDotNet.UI.Media;
using System.Windows;
using PropertyPath = PaintDotNet.ObjectModel.PropertyPath;

namespace PaintDotNet.Tools.Media
{
    internal class GeometryHandleDrawing
        : HandleDrawing
    {
        /// <summary>
        /// Scales the unit geometry by EffectiveDiameter on both axes, so a geometry one unit
        /// across becomes EffectiveDiameter units across.
        /// </summary>
        private ScaleTransform scale1Transform;
        /// <summary>
        /// Applies UnitGeometryScale on top of the diameter scale, so diameter 10 and scale 1.5
        /// give a factor of 15.
        /// </summary>
        private ScaleTransform scale2Transform;
        private TransformGroup scaleTransformGroup;
        /// <summary>
        /// One scaled geometry is shared by both drawings so the background and foreground strokes
        /// trace an identical outline.
        /// </summary>
        private TransformedGeometry scaledGeometry;
        private GeometryDrawing backgroundDrawing;
        private Pen backgroundPen;
        private GeometryDrawing foregroundDrawing;
        private Pen foregroundPen;

        /// <summary>
        /// Defaults to Geometry.Empty.
        /// </summary>
        public static readonly DependencyProperty UnitGeometryProperty =
            DependencyProperty.Register(
                nameof(UnitGeometry),
                typeof(Geometry),
                typeof(GeometryHandleDrawing),
                new PropertyMetadata(Geometry.Empty, null, Geometry.CoerceGeometryPropertyEmptyCallback));

        public Geometry UnitGeometry
        {
            get
            {
                return (Geometry)GetValue(UnitGeometryProperty).NotNull();
            }

            set
            {
                SetValue(UnitGeometryProperty, value.NotNull(nameof(value)));
            }
        }

        /// <summary>
        /// The default of 1.0 leaves the diameter-based size unchanged.
        /// </summary>
        public static readonly DependencyProperty UnitGeometryScaleProperty =
             DependencyProperty.Register(
                 nameof(UnitGeometryScale),
                 typeof(double),
                 typeof(GeometryHandleDrawing),
                 new PropertyMetadata(DoubleUtil.GetBoxed(1.0)));

        public double UnitGeometryScale
        {
            get
            {
                return (double)GetValue(UnitGeometryScaleProperty).NotNull();
            }

            set
            {
                SetValue(UnitGeometryScaleProperty, DoubleUtil.GetBoxed(value));
            }
        }

        /// <summary>
        /// Forwarded one-way to both GeometryDrawings; defaults to true.
        /// </summary>
        internal static readonly DependencyProperty AllowGeometryRealizationsProperty =
             DependencyProperty.Register(
                 nameof(AllowGeometryRealizations),
                 typeof(bool),
                 typeof(GeometryHandleDrawing),
                 new PropertyMetadata(BooleanUtil.GetBoxed(true)));

        internal bool AllowGeometryRealizations
        {
            get
            {
                return (bool)GetValue(AllowGeometryRealizationsProperty).NotNull();
            }

            set
            {
                SetValue(AllowGeometryRealizationsProperty, BooleanUtil.GetBoxed(value));
            }
        }

        public GeometryHandleDrawing()
        {
            this.scale1Transform = new ScaleTransform();

            this.scale1Transform.SetBinding(
                ScaleTransform.ScaleXProperty,
                this,
                new PropertyPath(HandleDrawing.EffectiveDiameterProperty),
                BindingMode.OneWay);

            this.scale1Transform.SetBinding(
                ScaleTransform.ScaleYProperty,
                this,
                new PropertyPath(HandleDrawing.EffectiveDiameterProperty),
                BindingMode.OneWay);

            this.scale2Transform = new ScaleTransform();

            this.scale2Transform.SetBinding(
                ScaleTransform.ScaleXProperty,
                this,
                new PropertyPath(GeometryHandleDrawing.UnitGeometryScaleProperty),
                BindingMode.OneWay);

            this.scale2Transform.SetBinding(
                ScaleTransform.ScaleYProperty,
                this,
                new PropertyPath(GeometryHandleDrawing.UnitGeometryScaleProperty),
                BindingMode.OneWay);

            // The diameter scale is added first and UnitGeometryScale second; both are uniform
            // scales about the origin, so the combined factor is their product.
            this.scaleTransformGroup = new TransformGroup();
            this.scaleTransformGroup.Children.Add(this.scale1Transform);
            this.scaleTransformGroup.Children.Add(this.scale2Transform);

            this.scaledGeometry = new TransformedGeometry();

            this.scaledGeometry.SetBinding(
                TransformedGeometry.GeometryProperty,
                this,
                new PropertyPath(GeometryHandleDrawing.UnitGeometryProperty),
                BindingMode.OneWay);

            this.scaledGeometry.Transform = this.scaleTransformGroup;

            this.backgroundPen = new Pen();

            // The background stroke is 2.5 times Thickness and centered on the same path as the
            // foreground stroke. With Thickness 2 it is 5 wide, leaving 1.5 visible on each side
            // of the 2-wide foreground stroke.
            this.backgroundPen.SetBinding(
                Pen.ThicknessProperty,
                this,
                new PropertyPath(HandleDrawing.ThicknessProperty),
                BindingMode.OneWay,
                (t) => (double)t * 2.5);

            this.backgroundPen.SetBinding(
                Pen.BrushProperty,
                this,
                new PropertyPath(HandleDrawing.BackgroundProperty),
                BindingMode.OneWay);

            this.backgroundDrawing = new GeometryDrawing();

            this.backgroundDrawing.SetBinding(
                GeometryDrawing.AllowGeometryRealizationsProperty,
                this,
                new PropertyPath(GeometryHandleDrawing.AllowGeometryRealizationsProperty),
                BindingMode.OneWay);

            this.backgroundDrawing.Pen = this.backgroundPen;
            // The background drawing shares scaledGeometry with the foreground drawing rather than
            // holding its own copy.
            this.backgroundDrawing.Geometry = this.scaledGeometry;

            this.foregroundPen = new Pen();

            // Unlike the background pen, this one takes Thickness unchanged.
            this.foregroundPen.SetBinding(
                Pen.ThicknessProperty,
                this,
                new PropertyPath(HandleDrawing.ThicknessProperty),
                BindingMode.OneWay);

            this.foregroundPen.SetBinding(
                Pen.BrushProperty,
                this,
                new PropertyPath(HandleDrawing.ForegroundProperty),
                BindingMode.OneWay);

            this.foregroundDrawing = new GeometryDrawing();

            this.foregroundDrawing.SetBinding(
                GeometryDrawing.AllowGeometryRealizationsProperty,
                this,
                new PropertyPath(GeometryHandleDrawing.AllowGeometryRealizationsProperty),
                BindingMode.OneWay);

            this.foregroundDrawing.Pen = this.foregroundPen;
            this.foregroundDrawing.Geometry = this.scaledGeometry;

            // Background is added first so it is drawn beneath the foreground; reversing the order
            // would let the wider background stroke cover the foreground stroke.
            this.DrawingGroup.Children.Add(this.backgroundDrawing);
            this.DrawingGroup.Children.Add(this.foregroundDrawing);
        }

        protected override Freezable CreateInstanceCore()
        {
            // The new instance's constructor creates its own transforms, geometry, pens and
            // drawings and binds them to itself.
            return new GeometryHandleDrawing();
        }
    }
}
