/*
 * Seven sealed classes each pair a DirectWrite wrapper with an IObjectRef. The wrapper is built
 * over a raw TerraFX interface pointer passed to its base constructor. Every class has the same
 * shape: the constructor stores the proxy options, then calls the shared Initialize helper with
 * the incoming inner ref and by-ref access to the innerRef and cleanupRef fields. Dispose runs the
 * OnDispose helper on those same fields before the base wrapper's Dispose. InnerRef and
 * ProxyOptions expose the stored state through IObjectRefProxy.
 */
using PaintDotNet.ComponentModel;
using static PaintDotNet.Interop.ComObjectRefProxyHelper;
namespace PaintDotNet.DirectWrite.Proxies
{
    /// <summary>
    /// Proxy over the version-1 color glyph run enumerator; the other six classes repeat this exact
    /// layout for other interfaces.
    /// </summary>
    internal sealed unsafe class DWriteColorGlyphRunEnumerator1Proxy
        : DWriteColorGlyphRunEnumerator1
        , IObjectRefProxy
    {
        /// <summary>
        /// Not readonly because Initialize and OnDispose take it by ref and may assign it; InnerRef
        /// returns whatever they leave here.
        /// </summary>
        private IObjectRef innerRef;
        /// <summary>
        /// Starts null and is written only by the helpers through ref, so any value here comes from
        /// Initialize or OnDispose.
        /// </summary>
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        /// <summary>
        /// pObject goes to the base wrapper while innerRef goes to the helper, so the proxy holds
        /// both the interface pointer and the separate reference it is paired with.
        /// </summary>
        public DWriteColorGlyphRunEnumerator1Proxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDWriteColorGlyphRunEnumerator1* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            // Assigned before Initialize receives this, so ProxyOptions already returns the given
            // options if the helper reads them through the proxy.
            this.proxyOptions = proxyOptions;
            Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Runs on both the disposing and finalizer paths, since disposing is passed through
            // rather than checked here, and it runs before the base wrapper's Dispose.
            OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Exposes the field after any reassignment by the helpers, not necessarily the constructor
        /// argument.
        /// </summary>
        public IObjectRef InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class DWriteFontFace6Proxy
        : DWriteFontFace6
        , IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        /// <summary>
        /// Same construction as the enumerator proxy; the pointer type fixes which font face
        /// interface the base wraps.
        /// </summary>
        public DWriteFontFace6Proxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDWriteFontFace6* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Keep this call ahead of base.Dispose, as in every class here, so the paired
            // references are handled before the wrapper's own teardown.
            OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class DWriteFontFace7Proxy
        : DWriteFontFace7
        , IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        /// <summary>
        /// Version-7 font face counterpart of the version-6 proxy above, differing only in
        /// interface and base type.
        /// </summary>
        public DWriteFontFace7Proxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDWriteFontFace7* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class DWriteFontFallback1Proxy
        : DWriteFontFallback1
        , IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        /// <summary>
        /// Wraps the version-1 font fallback interface; the options and refs follow the shared
        /// helper rules.
        /// </summary>
        public DWriteFontFallback1Proxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDWriteFontFallback1* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class DWriteFontFallbackBuilderProxy
        : DWriteFontFallbackBuilder
        , IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        /// <summary>
        /// Builder proxy; its lifetime ties to innerRef exactly as the other proxies do.
        /// </summary>
        public DWriteFontFallbackBuilderProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDWriteFontFallbackBuilder* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class DWriteFontFileProxy
        : DWriteFontFile
        , IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public DWriteFontFileProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDWriteFontFile* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The helper takes this as its first argument, so it sees the fully constructed base
            // wrapper for the font file.
            Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }

    internal sealed unsafe class DWriteFontFileLoaderProxy
        : DWriteFontFileLoader
        , IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public DWriteFontFileLoaderProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDWriteFontFileLoader* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Last proxy in the set; any change to the shared pattern must be matched here and in
            // the six classes above.
            Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef;
        /// <summary>
        /// Returns the readonly options fixed at construction, which OnDispose also receives.
        /// </summary>
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
