/*
 * Describes how a line is stroked (end caps, dash cap, dash pattern, joins, miter limit, transform
 * type) as dependency properties, and turns them into a Direct2D stroke style.
 * CreateDirect2DStrokeStyle reads every property and passes it to the factory. The five preset
 * dash styles are matched by reference to Direct2D's built-in styles, and any other pattern is
 * sent as custom float dashes. Through IResourceProvider, the object is identified by its ID and
 * Version. A created stroke style is never updated in place.
 */
using System;
using System.Windows;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Numerics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Windows;
using D2D = PaintDotNet.Direct2D1;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Specifies how to draw the dash segments of a line.
    /// </summary>
    public class StrokeStyle
        : DependencyResource,
        IResourceProvider<D2D::IStrokeStyle>,
        IResourceProvider
    {

        /// <summary>
        /// Identifies the <see cref="DashCap"/> dependency property.
        /// This field is read-only.
        /// </summary>
        public static readonly DependencyProperty DashCapProperty =
            DependencyProperty.Register(
                nameof(DashCap),
                typeof(PenLineCap),
                typeof(StrokeStyle),
                new PropertyMetadata(PenLineCap.Square.GetBoxed()));

        /// <summary>
        /// Identifies the <see cref="DashStyle"/> dependency property.
        /// This field is read-only.
        /// </summary>
        public static readonly DependencyProperty DashStyleProperty =
            DependencyProperty.Register(
                nameof(DashStyle),
                typeof(DashStyle),
                typeof(StrokeStyle),
                new PropertyMetadata(DashStyles.Solid, null, CoerceDashStyleProperty));

        /// <summary>
        /// Identifies the <see cref="EndLineCap"/> dependency property.
        /// This field is read-only.
        /// </summary>
        public static readonly DependencyProperty EndLineCapProperty =
            DependencyProperty.Register(
                nameof(EndLineCap),
                typeof(PenLineCap),
                typeof(StrokeStyle),
                new PropertyMetadata(PenLineCap.Flat.GetBoxed()));

        /// <summary>
        /// Identifies the <see cref="LineJoin"/> dependency property.
        /// This field is read-only.
        /// </summary>
        public static readonly DependencyProperty LineJoinProperty =
            DependencyProperty.Register(
                nameof(LineJoin),
                typeof(PenLineJoin),
                typeof(StrokeStyle),
                new PropertyMetadata(PenLineJoin.Miter.GetBoxed()));

        /// <summary>
        /// Identifies the <see cref="MiterLimit"/> dependency property.
        /// This field is read-only.
        /// </summary>
        public static readonly DependencyProperty MiterLimitProperty =
            DependencyProperty.Register(
                nameof(MiterLimit),
                typeof(double),
                typeof(StrokeStyle),
                new PropertyMetadata(DefaultMiterLimit.GetBoxed()));

        /// <summary>
        /// Identifies the <see cref="StartLineCap"/> dependency property.
        /// This field is read-only.
        /// </summary>
        public static readonly DependencyProperty StartLineCapProperty =
            DependencyProperty.Register(
                nameof(StartLineCap),
                typeof(PenLineCap),
                typeof(StrokeStyle),
                new PropertyMetadata(PenLineCap.Flat.GetBoxed()));

        /// <summary>
        /// Identifies the <see cref="TransformType"/> dependency property.
        /// This field is read-only.
        /// </summary>
        public static readonly DependencyProperty TransformTypeProperty =
            DependencyProperty.Register(
                nameof(TransformType),
                typeof(D2D::StrokeTransformType),
                typeof(StrokeStyle),
                new PropertyMetadata(D2D::StrokeTransformType.Normal.GetBoxed()));

        /// <summary>
        /// Specifies the default value of the <see cref="MiterLimit"/> property.
        /// This field is constant.
        /// </summary>
        public const double DefaultMiterLimit = 10.0f;

        /// <summary>
        /// Initializes a new instance of the <see cref="StrokeStyle"/> class.
        /// </summary>
        public StrokeStyle()
        {
            // GetType returns the runtime type, so this check also runs when a derived class's
            // constructor chains here. Any subclass other than Pen fails at construction, not
            // later.
            var type = GetType();
            if (type != typeof(StrokeStyle)
                && type != typeof(Pen)) // Pen derives from StrokeStyle
            {
                throw new InvalidOperationException("This class cannot be inherited");
            }
        }

        /// <summary>
        /// Freezable cloning calls this for a blank instance of the same kind before copying values
        /// into it. It always builds a plain StrokeStyle, even when the source is a Pen.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new StrokeStyle();
        }

        /// <summary>
        /// Copies the state from another <see cref="StrokeStyle"/> into this one.
        /// Internal properties such as <see cref="Freezable.IsFrozen"/> are not copied.
        /// </summary>
        /// <param name="source">The instance to copy state from.</param>
        public void CopyFrom(StrokeStyle source)
        {
            // The null check runs before any property is assigned, so a null source leaves this
            // instance unchanged.
            Validate.IsNotNull(source, nameof(source));

            // All seven properties go through the public setters, so each change takes the normal
            // SetValue path that a direct assignment would.
            DashCap = source.DashCap;
            DashStyle = source.DashStyle;
            EndLineCap = source.EndLineCap;
            LineJoin = source.LineJoin;
            MiterLimit = source.MiterLimit;
            StartLineCap = source.StartLineCap;
            TransformType = source.TransformType;
        }

        public PenLineCap DashCap
        {
            get
            {
                // The metadata defaults to Square, so an instance that never sets this property
                // still returns a value.
                return (PenLineCap)GetValue(DashCapProperty).NotNull();
            }

            set
            {
                SetValue(DashCapProperty, value.GetBoxed());
            }
        }

        public DashStyle DashStyle
        {
            get
            {
                return (DashStyle)GetValue(DashStyleProperty).NotNull();
            }

            set
            {
                // Any null that reaches the property another way is replaced by the coercion
                // callback below.
                SetValue(DashStyleProperty, value.NotNull());
            }
        }

        /// <summary>
        /// A null base value is coerced to DashStyles.Solid, so DashStyle reads back as solid
        /// rather than null.
        /// </summary>
        private static object CoerceDashStyleProperty(DependencyObject target, object baseValue)
        {
            return baseValue ?? DashStyles.Solid;
        }

        public PenLineCap EndLineCap
        {
            get
            {
                return (PenLineCap)GetValue(EndLineCapProperty).NotNull();
            }

            set
            {
                SetValue(EndLineCapProperty, value.GetBoxed());
            }
        }

        public PenLineJoin LineJoin
        {
            get
            {
                return (PenLineJoin)GetValue(LineJoinProperty).NotNull();
            }

            set
            {
                SetValue(LineJoinProperty, value.GetBoxed());
            }
        }

        public double MiterLimit
        {
            get
            {
                // The default comes from DefaultMiterLimit; the 10.0f literal widens exactly to
                // 10.0 as a double.
                return (double)GetValue(MiterLimitProperty).NotNull();
            }

            set
            {
                SetValue(MiterLimitProperty, value.GetBoxed());
            }
        }

        public PenLineCap StartLineCap
        {
            get
            {
                return (PenLineCap)GetValue(StartLineCapProperty).NotNull();
            }

            set
            {
                SetValue(StartLineCapProperty, value.GetBoxed());
            }
        }

        public D2D::StrokeTransformType TransformType
        {
            get
            {
                return (D2D::StrokeTransformType)GetValue(TransformTypeProperty).NotNull();
            }

            set
            {
                SetValue(TransformTypeProperty, value.GetBoxed());
            }
        }

        /// <summary>
        /// The resource system identifies this object by the inherited ID and judges staleness by
        /// the inherited Version.
        /// </summary>
        ResourceID IResourceProvider.ResourceID => ID;

        long IResourceProvider.ResourceVersion => Version;

        IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
        {
            // Resolves the Direct2D factory from the supplied services; all the stroke settings
            // come from this object's own properties.
            var factory = services.GetRequiredService<D2D::IDirect2DFactory>();
            return CreateDirect2DStrokeStyle(factory);
        }

        public D2D::IStrokeStyle CreateDirect2DStrokeStyle(D2D::IDirect2DFactory factory)
        {
            // DashStyle is read once into a local, so the branches below test and use the same
            // instance.
            var dashStyle = DashStyle;

            Direct2D.DashStyle d2dDashStyle;
            float dashOffset;
            PooledNativeList<float>? dashes;
            // Null is still handled here even though coercion maps it to Solid. Any style that
            // reports IsSolid becomes Direct2D's Solid with no offset or dash array.
            if (dashStyle is null || dashStyle.IsSolid)
            {
                d2dDashStyle = Direct2D.DashStyle.Solid;
                dashOffset = 0.0f;
                dashes = null;
            }
            else if (ReferenceEquals(dashStyle, DashStyles.Dash))
            {
                d2dDashStyle = Direct2D.DashStyle.Dash;
                dashOffset = 0.0f;
                dashes = null;
            }
            else if (ReferenceEquals(dashStyle, DashStyles.DashDot))
            {
                d2dDashStyle = Direct2D.DashStyle.DashDot;
                dashOffset = 0.0f;
                dashes = null;
            }
            else if (ReferenceEquals(dashStyle, DashStyles.DashDotDot))
            {
                d2dDashStyle = Direct2D.DashStyle.DashDotDot;
                dashOffset = 0.0f;
                dashes = null;
            }
            else if (ReferenceEquals(dashStyle, DashStyles.Dot))
            {
                d2dDashStyle = Direct2D.DashStyle.Dot;
                dashOffset = 0.0f;
                dashes = null;
            }
            else
            {
                // The style's Offset and each dash length are narrowed from double to float. For
                // example, dashes {2.0, 1.5} become {2f, 1.5f} in a pooled list sized to match the
                // source.
                d2dDashStyle = Direct2D.DashStyle.Custom;
                dashOffset = (float)dashStyle.Offset;
                ReadOnlySpanHandle<double> sourceDashes = dashStyle.Dashes.AcquireSpan();
                dashes = PooledNativeList<float>.Get();
                dashes.Count = sourceDashes.Span.Length;
                using (SpanHandle<float> dashesSpanHandle = dashes.AcquireSpan())
                {
                    Operators.DoubleToFloat.Invoke(dashesSpanHandle.Span, sourceDashes.Span);
                }
            }

            D2D::IStrokeStyle d2dStrokeStyle;
            // When there is no custom list, a default handle stands in so the using block has the
            // same shape on every path. The dashes argument is then an empty span.
            using (ReadOnlySpanHandle<float> handle = (dashes is null) ? default(SpanHandle<float>) : dashes.AcquireSpan())
            {
                // The factory reads the dash span during this call, so the call stays inside the
                // handle's scope.
                d2dStrokeStyle = factory.CreateStrokeStyle(
                    lineStartCap: StartLineCap,
                    lineEndCap: EndLineCap,
                    dashCap: DashCap,
                    lineJoin: LineJoin,
                    miterLimit: (float)MiterLimit,
                    dashStyle: d2dDashStyle,
                    dashOffset: dashOffset,
                    dashes: (dashes is null) ? ReadOnlySpan<float>.Empty : handle.Span,
                    transformType: TransformType);
            }

            // The pooled list is released only after CreateStrokeStyle has returned and its span
            // handle is disposed.
            DisposableUtil.Free(ref dashes);
            return d2dStrokeStyle;
        }

        /// <summary>
        /// Any change to the style calls for a new Direct2D stroke style; an existing one is never
        /// reported as updatable.
        /// </summary>
        bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
        {
            return false;
        }

        /// <summary>
        /// Since CanUpdateResource always returns false, this path is not meant to be reached, and
        /// it throws if it is.
        /// </summary>
        void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
        {
            throw new InvalidOperationException();
        }
    }
}
