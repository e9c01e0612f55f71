/*
 * Defines sixteen sealed proxy classes, each deriving from one Direct2D wrapper type and
 * implementing IObjectRefProxy over the matching native interface pointer. Every class repeats one
 * pattern: the base constructor wraps the pointer, then the readonly options are stored.
 * ComObjectRefProxyHelper.Initialize then receives the proxy, the incoming inner reference and ref
 * access to the innerRef and cleanupRef fields. Dispose calls ComObjectRefProxyHelper.OnDispose
 * with those same fields before base.Dispose. InnerRef and ProxyOptions return the stored field
 * values.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed unsafe class D2D1RoundedRectangleGeometryProxy
        : D2D1RoundedRectangleGeometry
        , IObjectRefProxy
    {
        /// <summary>
        /// This field is not readonly because ComObjectRefProxyHelper writes it through the ref
        /// passed from both the constructor and Dispose.
        /// </summary>
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1RoundedRectangleGeometryProxy(
            IObjectRef? innerRef,
            ID2D1RoundedRectangleGeometry* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            // The options are stored before Initialize runs, so the ProxyOptions property already
            // holds the caller's options when the helper receives this.
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The helper runs first, while the base class has not yet disposed the wrapped object.
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1SimplifiedGeometrySinkProxy
        : D2D1SimplifiedGeometrySink
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        /// <summary>
        /// This field is touched only through the helper's ref parameters, and no member of this
        /// class reads it directly.
        /// </summary>
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1SimplifiedGeometrySinkProxy(
            IObjectRef? innerRef,
            ID2D1SimplifiedGeometrySink* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // innerRef may be null, as its type allows, and the helper receives both the argument
            // and the field it may store it in.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            // base.Dispose follows the helper, so the base class's own cleanup is the final step.
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1SolidColorBrushProxy
        : D2D1SolidColorBrush
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        /// <summary>
        /// The options are readonly and fixed at construction, so Initialize and OnDispose always
        /// receive the same value.
        /// </summary>
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1SolidColorBrushProxy(
            IObjectRef? innerRef,
            ID2D1SolidColorBrush* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Initialize receives innerRef by value and the innerRef field by ref, so the helper
            // chooses the stored value.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns whatever the helper left in innerRef, which can be null.
        /// </summary>
        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1SvgAttributeProxy
        : D2D1SvgAttribute
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        /// <summary>
        /// The base constructor wraps pObject before any field below is assigned, so the helper is
        /// handed an already wrapped object.
        /// </summary>
        public D2D1SvgAttributeProxy(
            IObjectRef? innerRef,
            ID2D1SvgAttribute* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The helper gets this proxy, the caller's optional inner reference and options, and
            // ref access to both reference fields.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            // Base disposal comes last, after the helper has handled the inner and cleanup
            // references.
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1SvgDocumentProxy
        : D2D1SvgDocument
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1SvgDocumentProxy(
            IObjectRef? innerRef,
            ID2D1SvgDocument* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The proxy passes itself with ref access to its own fields, so the helper fills this
            // instance's storage rather than copies.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // OnDispose runs whether disposing is true or false, so the reference fields are
            // handled on finalization too.
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the field, so the result reflects the helper's last write rather than the
        /// constructor argument directly.
        /// </summary>
        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1SvgElementProxy
        : D2D1SvgElement
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1SvgElementProxy(
            IObjectRef? innerRef,
            ID2D1SvgElement* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // disposing is forwarded unchanged; in the standard dispose pattern it is true for an
            // explicit Dispose call and false from a finalizer.
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        /// <summary>
        /// Returns the stored options, which cannot change after construction.
        /// </summary>
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1SvgGlyphStyleProxy
        : D2D1SvgGlyphStyle
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        /// <summary>
        /// Only the constructor assigns this field, and both helper calls read it.
        /// </summary>
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1SvgGlyphStyleProxy(
            IObjectRef? innerRef,
            ID2D1SvgGlyphStyle* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The options are stored first, and the helper then gets the same value as an
            // argument.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The same two fields go back by ref, so OnDispose can change what Initialize stored
            // in them.
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1SvgPaintProxy
        : D2D1SvgPaint
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1SvgPaintProxy(
            IObjectRef? innerRef,
            ID2D1SvgPaint* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // OnDispose gets the options by value from the readonly field and the two references
            // by ref.
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1SvgPathDataProxy
        : D2D1SvgPathData
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        /// <summary>
        /// The three arguments go to two places: pObject goes to the base wrapper, and innerRef and
        /// proxyOptions go to this proxy's setup.
        /// </summary>
        public D2D1SvgPathDataProxy(
            IObjectRef? innerRef,
            ID2D1SvgPathData* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        /// <summary>
        /// Returns the constructor's options for the whole life of the proxy, including after
        /// disposal.
        /// </summary>
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1SvgPointCollectionProxy
        : D2D1SvgPointCollection
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        /// <summary>
        /// This is distinct from innerRef: the helper decides what it holds, and InnerRef never
        /// exposes it.
        /// </summary>
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1SvgPointCollectionProxy(
            IObjectRef? innerRef,
            ID2D1SvgPointCollection* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The constructor never keeps innerRef itself; only the helper writes the field.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            // Without this call the base wrapper's own disposal would be skipped for this proxy.
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1SvgStrokeDashArrayProxy
        : D2D1SvgStrokeDashArray
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1SvgStrokeDashArrayProxy(
            IObjectRef? innerRef,
            ID2D1SvgStrokeDashArray* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Initialize is the last constructor step, so the helper sees a fully built proxy.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        /// <summary>
        /// Returns the options exactly as passed to the constructor.
        /// </summary>
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1TesselationSinkProxy
        : D2D1TesselationSink
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        /// <summary>
        /// Takes an ID2D1TessellationSink pointer, which the base D2D1TesselationSink holds as its
        /// native object.
        /// </summary>
        public D2D1TesselationSinkProxy(
            IObjectRef? innerRef,
            ID2D1TessellationSink* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            // The options are stored before the helper call, as in every proxy here.
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The helper is given the reference fields before base disposal, matching the order
            // used in every proxy here.
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1TransformProxy
        : D2D1Transform
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        /// <summary>
        /// The helper may set this in Initialize and change it again in OnDispose, since both
        /// receive it by ref.
        /// </summary>
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1TransformProxy(
            IObjectRef? innerRef,
            ID2D1Transform* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // cleanupRef starts null and is given to the helper by ref, so any value it holds
            // comes from the helper.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the field, which OnDispose may have changed after disposal.
        /// </summary>
        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1TransformedGeometryProxy
        : D2D1TransformedGeometry
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1TransformedGeometryProxy(
            IObjectRef? innerRef,
            ID2D1TransformedGeometry* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            // The options are assigned ahead of the helper call, so the field is never unset while
            // the helper holds this.
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The helper runs before base disposal on both the explicit and the finalizer paths.
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1TransformGraphProxy
        : D2D1TransformGraph
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1TransformGraphProxy(
            IObjectRef? innerRef,
            ID2D1TransformGraph* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // A null innerRef is accepted, and the field type and InnerRef are nullable to match.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // OnDispose runs for every Dispose(bool) call on this proxy, with the flag the caller
            // gave.
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class D2D1TransformNodeProxy
        : D2D1TransformNode
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        /// <summary>
        /// pObject goes to the base D2D1TransformNode, while innerRef and proxyOptions go to the
        /// helper below.
        /// </summary>
        public D2D1TransformNodeProxy(IObjectRef? innerRef,
            ID2D1TransformNode* pObject,
            ObjectRefProxyOptions proxyOptions) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The helper receives the field addresses, so innerRef here can differ from the
            // argument.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            // Base disposal runs after the helper and is the last step for this proxy.
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
