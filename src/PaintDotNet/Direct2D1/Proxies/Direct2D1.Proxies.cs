/*
 * Wraps Direct2D COM interface objects in proxy classes that tie each wrapper to an IObjectRef it
 * stands in for. Every class derives from its matching wrapper and passes the raw interface
 * pointer to the base constructor. It then lets Interop.ComObjectRefProxyHelper.Initialize fill
 * the innerRef and cleanupRef fields by reference. Disposal calls the same helper's OnDispose with
 * those fields and the stored options, and only then runs the base class's own Dispose. InnerRef
 * and ProxyOptions expose the stored state through IObjectRefProxy, so callers holding only the
 * interface can reach the wrapped reference and the options it was built with.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

#pragma warning disable format

namespace PaintDotNet.Direct2D1.Proxies
{
    using Interop = PaintDotNet.Interop;

    /// <summary>
    /// Proxy over a command list pointer. The other classes here repeat this layout, changing only
    /// the base type and the pointer type.
    /// </summary>
    internal sealed unsafe class D2D1CommandListProxy
        : D2D1CommandList
        , IObjectRefProxy
    {
        /// <summary>
        /// Set only through the ref argument handed to the helper in the constructor and again in
        /// Dispose. The class itself never assigns this field directly.
        /// </summary>
        private IObjectRef? innerRef;
        /// <summary>
        /// A second ref slot the helper receives on both Initialize and OnDispose. This class never
        /// reads it itself, so what it holds is decided by the helper.
        /// </summary>
        private IObjectRef? cleanupRef;
        /// <summary>
        /// Readonly, so the value given at construction is the one Dispose passes back to the
        /// helper and the one ProxyOptions reports.
        /// </summary>
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1CommandListProxy(IObjectRef innerRef, ID2D1CommandList* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            // Assigned before Initialize, which is given this. Any read of ProxyOptions through
            // the object during initialization therefore sees the caller's options rather than the
            // default value.
            this.proxyOptions = proxyOptions;
            // The innerRef parameter shadows the field, so the parameter goes by value and
            // this.innerRef goes by ref. Swapping them would hand the helper the still-null field
            // as its source.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Runs before base.Dispose, so the helper handles innerRef and cleanupRef while the
            // base wrapper has not yet been disposed. The disposing flag is forwarded unchanged.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// The null-forgiving operator only silences the compiler. If the field is null, this
        /// returns null without any check.
        /// </summary>
        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Command sink proxy. Its constructor takes an ID2D1CommandSink5 pointer while the base type
    /// is D2D1CommandSink, and that pointer goes straight to the base constructor.
    /// </summary>
    internal sealed unsafe class D2D1CommandSinkProxy
        : D2D1CommandSink
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1CommandSinkProxy(IObjectRef innerRef, ID2D1CommandSink5* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Called after base(pObject) has run, so the helper receives an object whose wrapped
            // pointer is already set.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            // Base disposal comes last. Moving it above the helper call would let the helper see a
            // wrapper that has already been disposed.
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1ComputeInfo, built the same way as the command list proxy.
    /// </summary>
    internal sealed unsafe class D2D1ComputeInfoProxy
        : D2D1ComputeInfo
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1ComputeInfoProxy(IObjectRef innerRef, ID2D1ComputeInfo* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Both reference fields are still null here, because field initializers do not set
            // them. The helper is the first code that can fill them.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The options are passed in again because the readonly field is the only place they
            // are kept after construction.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        /// <summary>
        /// Returns the same value that was given to Initialize and OnDispose, since the field
        /// cannot change after the constructor.
        /// </summary>
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1ConcreteTransform. The pointer is typed, so only a matching interface
    /// pointer compiles here.
    /// </summary>
    internal sealed unsafe class D2D1ConcreteTransformProxy
        : D2D1ConcreteTransform
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1ConcreteTransformProxy(IObjectRef innerRef, ID2D1ConcreteTransform* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Ordering matters for the same reason as in every proxy here: options first, then the
            // helper call that receives this.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Both ref fields are passed by reference so the helper can update them in place
            // during disposal. Whatever it leaves there is what InnerRef returns afterward.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over a DC render target pointer, with the base class D2D1DCRenderTarget.
    /// </summary>
    internal sealed unsafe class D2D1DCRenderTargetProxy
        : D2D1DCRenderTarget
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1DCRenderTargetProxy(IObjectRef innerRef, ID2D1DCRenderTarget* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Only innerRef and cleanupRef can be changed by this call. proxyOptions is readonly
            // and is passed by value.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // If the helper throws here, base.Dispose on the next line does not run, because there
            // is no try/finally around the pair.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1Device6. It has the same fields, constructor order and disposal order as the
    /// proxies above.
    /// </summary>
    internal sealed unsafe class D2D1Device6Proxy
        : D2D1Device6
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1Device6Proxy(IObjectRef innerRef, ID2D1Device6* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The helper gets the proxy itself as its first argument, so it can refer back to this
            // wrapper while it sets up the references.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Exposed through IObjectRefProxy so code that sees only the interface can reach the
        /// wrapped reference.
        /// </summary>
        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1DeviceContext6, derived from D2D1DeviceContext6.
    /// </summary>
    internal sealed unsafe class D2D1DeviceContext6Proxy
        : D2D1DeviceContext6
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1DeviceContext6Proxy(IObjectRef innerRef, ID2D1DeviceContext6* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // By this point base(pObject) has finished and proxyOptions is stored, so the helper
            // sees a fully constructed wrapper apart from the two ref fields it fills.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The helper receives this as well as the fields, so it can act on the proxy object
            // during disposal.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1DrawInfo, following the same construction and disposal pattern.
    /// </summary>
    internal sealed unsafe class D2D1DrawInfoProxy
        : D2D1DrawInfo
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1DrawInfoProxy(IObjectRef innerRef, ID2D1DrawInfo* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The caller's proxyOptions argument and the stored field are the same value here, so
            // either one could be passed. The argument is used.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// The value may be null if the helper stored none, even though the return type is
        /// non-nullable.
        /// </summary>
        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1DrawingStateBlock1, with the base class D2D1DrawingStateBlock1.
    /// </summary>
    internal sealed unsafe class D2D1DrawingStateBlock1Proxy
        : D2D1DrawingStateBlock1
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1DrawingStateBlock1Proxy(IObjectRef innerRef, ID2D1DrawingStateBlock1* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The helper takes over responsibility for filling innerRef. The constructor does not
            // copy the argument into the field itself.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // This override does not test disposing itself. The flag is forwarded so the helper
            // and the base class can each branch on it.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1DrawTransform.
    /// </summary>
    internal sealed unsafe class D2D1DrawTransformProxy
        : D2D1DrawTransform
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1DrawTransformProxy(IObjectRef innerRef, ID2D1DrawTransform* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Same call shape as in every other proxy. Passing the fields by ref is what lets the
            // helper write them.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        /// <summary>
        /// Reads the readonly field. The result does not change over the object's lifetime.
        /// </summary>
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1Effect, derived from D2D1Effect.
    /// </summary>
    internal sealed unsafe class D2D1EffectProxy
        : D2D1Effect
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1EffectProxy(IObjectRef innerRef, ID2D1Effect* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Runs after the base constructor has taken pObject. The pointer is not passed to the
            // helper directly; the helper gets it only through this.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Called with the same options and field slots that Initialize received, so setup and
            // teardown see matching state.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1EffectContext2, derived from D2D1EffectContext2.
    /// </summary>
    internal sealed unsafe class D2D1EffectContext2Proxy
        : D2D1EffectContext2
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1EffectContext2Proxy(IObjectRef innerRef, ID2D1EffectContext2* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Options go to the helper as a plain argument and are also kept in the field for
            // Dispose and ProxyOptions.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// InnerRef is computed on each read, so it reflects whatever the field holds at that
        /// moment, including after disposal.
        /// </summary>
        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1EffectImpl.
    /// </summary>
    internal sealed unsafe class D2D1EffectImplProxy
        : D2D1EffectImpl
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1EffectImplProxy(IObjectRef innerRef, ID2D1EffectImpl* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // innerRef here is the parameter, and ref this.innerRef is the field. The explicit
            // this. is what tells them apart.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Base.Dispose follows on the next line, so the base wrapper's own cleanup sees any
            // changes the helper made to this proxy.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1EllipseGeometry, derived from D2D1EllipseGeometry.
    /// </summary>
    internal sealed unsafe class D2D1EllipseGeometryProxy
        : D2D1EllipseGeometry
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1EllipseGeometryProxy(IObjectRef innerRef, ID2D1EllipseGeometry* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Called exactly once per instance, from this constructor.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        /// <summary>
        /// Part of the IObjectRefProxy contract, together with InnerRef.
        /// </summary>
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1Factory7, derived from D2D1Factory7.
    /// </summary>
    internal sealed unsafe class D2D1Factory7Proxy
        : D2D1Factory7
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1Factory7Proxy(IObjectRef innerRef, ID2D1Factory7* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The helper sees the factory proxy through this with its pointer already set by the
            // base constructor.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Helper first, base second, as in each proxy in this namespace.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1GdiInteropRenderTarget.
    /// </summary>
    internal sealed unsafe class D2D1GdiInteropRenderTargetProxy
        : D2D1GdiInteropRenderTarget
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1GdiInteropRenderTargetProxy(IObjectRef innerRef, ID2D1GdiInteropRenderTarget* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Options are stored on the line above, before this call, for the same reason as in
            // the other constructors.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the helper-managed field, not the constructor argument.
        /// </summary>
        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1GdiMetafile1, derived from D2D1GdiMetafile1.
    /// </summary>
    internal sealed unsafe class D2D1GdiMetafile1Proxy
        : D2D1GdiMetafile1
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1GdiMetafile1Proxy(IObjectRef innerRef, ID2D1GdiMetafile1* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Initializes the reference pair through the shared helper rather than with per-class
            // logic, which keeps every proxy's behaviour aligned.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Takes the cleanup slot by ref, so the helper can read it and update it during
            // disposal.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1GdiMetafileSink1, derived from D2D1GdiMetafileSink1.
    /// </summary>
    internal sealed unsafe class D2D1GdiMetafileSink1Proxy
        : D2D1GdiMetafileSink1
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1GdiMetafileSink1Proxy(IObjectRef innerRef, ID2D1GdiMetafileSink1* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Same ordering rule: base(pObject), then the options field, then this helper call.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The disposing flag reaches the helper before the base class sees it.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over the plain ID2D1Geometry interface, derived from D2D1Geometry.
    /// </summary>
    internal sealed unsafe class D2D1GeometryProxy
        : D2D1Geometry
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1GeometryProxy(IObjectRef innerRef, ID2D1Geometry* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The helper fills innerRef and cleanupRef. Until it returns, InnerRef would report
            // null.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// No disposal check is made here, so reading it after Dispose returns whatever the field
        /// holds then.
        /// </summary>
        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1GeometryGroup, derived from D2D1GeometryGroup.
    /// </summary>
    internal sealed unsafe class D2D1GeometryGroupProxy
        : D2D1GeometryGroup
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1GeometryGroupProxy(IObjectRef innerRef, ID2D1GeometryGroup* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Both ref arguments refer to this instance's own fields, so each proxy keeps its own
            // reference pair.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Uses the same readonly options that Initialize received.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    /// <summary>
    /// Proxy over ID2D1GeometryRealization, the last of the classes in this namespace that share
    /// this pattern.
    /// </summary>
    internal sealed unsafe class D2D1GeometryRealizationProxy
        : D2D1GeometryRealization
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1GeometryRealizationProxy(IObjectRef innerRef, ID2D1GeometryRealization* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Same Initialize call as in every other proxy here, with the options already stored.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Teardown mirrors construction: the helper handles the reference fields, then
            // base.Dispose handles the wrapper.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef!;

        /// <summary>
        /// Exposes the options given at construction. It is read-only because the backing field is
        /// readonly.
        /// </summary>
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
