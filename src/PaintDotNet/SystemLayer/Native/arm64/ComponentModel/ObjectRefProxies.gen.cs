/*
 * Wraps Direct2D, Direct3D11, DirectWrite and Dxgi wrapper types in sealed proxy classes, each
 * holding one IObjectRef to an inner object plus an ObjectRefProxyOptions value. Every proxy has
 * the same shape: InnerRef exposes the held reference, and the sealed Dispose(bool) override runs
 * the private OnDispose and then, in a finally block, the base class's Dispose with the same flag.
 * OnDispose passes the proxy, its inner reference, its options and the flag to
 * ComObjectRefProxyHelper.OnDispose, then clears the field. The helper runs again only if an
 * earlier call threw before the field was cleared. All state lives in each instance's two fields;
 * nothing is shared between the classes.
 */
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over the Direct2D tessellation sink wrapper. Because both the class and its
    /// Dispose(bool) are sealed, the teardown order here cannot be changed by a subclass.
    /// </summary>
    internal sealed class TessellationSinkProxy
        : PaintDotNet.SystemLayer.Native.arm64.Direct2D1.D2DTessellationSink, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        /// <summary>
        /// Reference to the wrapped object. It is nullable because OnDispose clears it, and a null
        /// value marks this proxy as already released.
        /// </summary>
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        /// <summary>
        /// Passed unchanged to ComObjectRefProxyHelper.OnDispose; nothing in this class reads it
        /// otherwise.
        /// </summary>
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// The ! only silences the nullable warning. After disposal this getter returns null
        /// despite its non-nullable type, so it must not be relied on once the proxy is disposed.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        /// <summary>
        /// Releases the inner reference at most once, because the null check turns later calls into
        /// no-ops. Example: the first Dispose(true) calls the helper with true and clears the
        /// field; a later Dispose(false) finds null and skips the helper.
        /// </summary>
        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                // Cleared only after the helper returns. If the helper throws, the field keeps its
                // value and the exception leaves through Dispose's finally, so a later call tries
                // the helper again.
                m_innerRef = null;
            }
        }

        /// <summary>
        /// The two branches differ only in the literal flag they pass, so OnDispose and
        /// base.Dispose always receive the same value as this method's argument.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Runs even when OnDispose throws, so the base wrapper's cleanup is not
                    // skipped. The proxy's release comes first and the base's second.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Under the standard dispose pattern the false path comes from finalization.
                    // The flag is forwarded so the helper receives the same distinction.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Same proxy shape for the Direct2D transform wrapper; only the base class differs.
    /// </summary>
    internal sealed class TransformProxy
        : PaintDotNet.SystemLayer.Native.arm64.Direct2D1.D2DTransform, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Returns whatever m_innerRef holds at that moment, with no validation.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        /// <summary>
        /// The order inside matters. The helper gets the reference while it is still set, and only
        /// then is the field nulled, so this method never passes a null reference to the helper.
        /// </summary>
        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Every call, first or repeated, reaches base.Dispose. Only the proxy's own release is
        /// guarded, so whether repeat calls are harmless for the base part depends on the base
        /// class.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // It sits in finally so an exception from the helper still lets the base
                    // dispose. If both throw, C# propagates the exception from this call and the
                    // helper's exception is lost.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    // Mirrors the true branch with false. Because each branch uses a literal, the
                    // flag cannot change between the two calls.
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the Direct2D transformed-geometry wrapper, paired with an IObjectRef that it
    /// releases on dispose.
    /// </summary>
    internal sealed class TransformedGeometryProxy
        : PaintDotNet.SystemLayer.Native.arm64.Direct2D1.D2DTransformedGeometry, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        /// <summary>
        /// A non-null value means the helper has not yet completed for this instance.
        /// </summary>
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Reading this after disposal returns null even though the type is non-nullable, because
        /// the getter only suppresses the warning.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                // The helper receives both the outer proxy and the inner reference, together with
                // the options and the disposing flag as given.
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            // Trace for Dispose(true) on a live proxy: OnDispose(true) calls the helper and nulls
            // the field, then base.Dispose(true) runs. On a second Dispose(true) the helper is
            // skipped and only base.Dispose(true) runs.
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // This is the finalization-path release. The same null check stops the helper
                    // from running here if an explicit Dispose already cleared the field.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the Direct2D transformed image source wrapper.
    /// </summary>
    internal sealed class TransformedImageSourceProxy
        : PaintDotNet.SystemLayer.Native.arm64.Direct2D1.D2DTransformedImageSource, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        /// <summary>
        /// This class reads the options only when OnDispose forwards them to the helper.
        /// </summary>
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        /// <summary>
        /// It is private and non-virtual, so the only way to reach it is through this class's
        /// Dispose(bool).
        /// </summary>
        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                // Setting null makes repeated disposal cheap: every later OnDispose stops at the
                // check above.
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Proxy release then base release is the fixed order in both branches. Reversing it would
        /// mean the helper is called on a proxy whose base part is already disposed.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Runs inside try so that any failure here still leads to base.Dispose(true).
                    OnDispose(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Same guarded release, with the flag false.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the Direct2D transform graph wrapper. Its members match the other proxies here one
    /// for one.
    /// </summary>
    internal sealed class TransformGraphProxy
        : PaintDotNet.SystemLayer.Native.arm64.Direct2D1.D2DTransformGraph, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        /// <summary>
        /// This is the only link between the proxy and its inner object, and it is cleared on
        /// release.
        /// </summary>
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        /// <summary>
        /// Three outcomes are possible. If the field is set and the helper returns, the reference
        /// is released and cleared. If the field is set and the helper throws, the exception
        /// propagates and the field stays set. If the field is null, nothing happens.
        /// </summary>
        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // The finally block guarantees this runs, whatever OnDispose does.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    // Base cleanup for the finalization path, reached even if the helper threw.
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the Direct2D transform node wrapper.
    /// </summary>
    internal sealed class TransformNodeProxy
        : PaintDotNet.SystemLayer.Native.arm64.Direct2D1.D2DTransformNode, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// An expression-bodied getter with no side effects; it can be read any number of times.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            // Null here means either already released or still at the C# default. Both cases skip
            // the helper in the same way.
            if (m_innerRef is not null)
            {
                // The disposing argument is forwarded unchanged: true from the explicit branch of
                // Dispose, false from the other branch.
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Example: a disposing call on a proxy with a live inner reference calls the
                    // helper once with true, and afterwards the field is null.
                    OnDispose(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // If m_innerRef was cleared earlier, this call does nothing and control goes
                    // straight to the finally.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over the Direct3D11 device wrapper. Like the others, it holds exactly one inner
    /// reference and one options value.
    /// </summary>
    internal sealed class D3D11DeviceProxy
        : PaintDotNet.SystemLayer.Native.arm64.Direct3D11.D3D11Device, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                // After this assignment, InnerRef returns null for this device proxy.
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // The base device wrapper gets its Dispose(true) even if releasing the inner
                    // reference failed.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // The finalization path repeats the same guarded release, and with a null
                    // field it is a no-op.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the Direct3D11 device-child wrapper.
    /// </summary>
    internal sealed class D3D11DeviceChildProxy
        : PaintDotNet.SystemLayer.Native.arm64.Direct3D11.D3D11DeviceChild, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        /// <summary>
        /// This class never changes the options; it only forwards them to the helper.
        /// </summary>
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            // Checking the reference itself, rather than a separate disposed flag, keeps a single
            // piece of state that tells whether release is still due.
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Because this sits in finally, an exception from the helper and one from the
                    // base cannot both surface. C# keeps the later one, thrown here.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the Direct3D11 device context wrapper.
    /// </summary>
    internal sealed class D3D11DeviceContextProxy
        : PaintDotNet.SystemLayer.Native.arm64.Direct3D11.D3D11DeviceContext, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Returns the held reference without a null check, so the value is meaningful only while
        /// the proxy is live.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Example: Dispose(false) on a proxy already disposed with true. OnDispose(false) sees
        /// null and returns, then base.Dispose(false) runs.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // The helper receives false, matching this branch.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWFactory wrapper from the DirectWrite namespace, holding the inner reference
    /// it releases.
    /// </summary>
    internal sealed class DWFactoryProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWFactory, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            // When this test fails, Dispose still goes on to the base class; only the helper step
            // is skipped.
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Base factory disposal follows the proxy release and cannot be bypassed by an
                    // exception from it.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWFont wrapper from the DirectWrite namespace.
    /// </summary>
    internal sealed class DWFontProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWFont, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        /// <summary>
        /// Paired with m_innerRef; both are handed to the helper together in a single call.
        /// </summary>
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                // Clearing also happens on the false path, so a release during finalization also
                // prevents a second helper call.
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Explicit disposal: the helper is reached only if the inner reference is
                    // still set.
                    OnDispose(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWFontCollection wrapper.
    /// </summary>
    internal sealed class DWFontCollectionProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWFontCollection, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Null-forgiving access that returns null after disposal.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            // This guard makes OnDispose idempotent across both Dispose branches once a helper
            // call has succeeded.
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // If the helper throws here, the field stays set and base.Dispose(false) still
                    // runs via finally.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWFontFamily wrapper.
    /// </summary>
    internal sealed class DWFontFamilyProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWFontFamily, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        /// <summary>
        /// The helper runs first and the field is cleared second, so the helper always receives a
        /// non-null inner reference.
        /// </summary>
        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Always reached after OnDispose(true), on first and repeat calls alike.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWFontList wrapper.
    /// </summary>
    internal sealed class DWFontListProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWFontList, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        /// <summary>
        /// A null value, including the C# default for an unset field, makes OnDispose skip the
        /// helper.
        /// </summary>
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// The if/else only chooses which literal to pass; both arms use the same try/finally
        /// structure.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    // Base release for the false path.
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWGdiInterop wrapper from the DirectWrite namespace.
    /// </summary>
    internal sealed class DWGdiInteropProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWGdiInterop, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                // The proxy, its inner reference, its options and the disposing flag all go to the
                // helper in one call.
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Runs whether or not the helper succeeded.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWInlineObject wrapper from the DirectWrite namespace.
    /// </summary>
    internal sealed class DWInlineObjectProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWInlineObject, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Reads the current field value on each access, with no caching.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                // Reached only when the helper call returns normally.
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // On a proxy whose reference is already null, this returns at once.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWLocalizedStrings wrapper.
    /// </summary>
    internal sealed class DWLocalizedStringsProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWLocalizedStrings, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        /// <summary>
        /// Example with two Dispose(true) calls. On the first, the field is set, so the helper is
        /// called with this, the reference, the options and true, and the field becomes null. On
        /// the second, the field is null, so the helper is not called.
        /// </summary>
        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Base disposal, kept in finally so it cannot be skipped.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWTextFormat wrapper.
    /// </summary>
    internal sealed class DWTextFormatProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWTextFormat, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                // The flag reaches the helper exactly as Dispose received it.
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Runs after the guarded release, even when that release threw.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWTextLayout wrapper.
    /// </summary>
    internal sealed class DWTextLayoutProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWTextLayout, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                // Once this runs, a second OnDispose for this layout proxy stops at the null
                // check.
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Base text layout disposal, kept after the proxy release by finally.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWTextRenderingParams wrapper.
    /// </summary>
    internal sealed class DWTextRenderingParamsProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWTextRenderingParams, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            // The helper is skipped when the reference is already gone.
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Non-disposing release. It follows the same rules as the true branch and
                    // differs only in the flag.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DWTypography wrapper.
    /// </summary>
    internal sealed class DWTypographyProxy
        : PaintDotNet.SystemLayer.Native.arm64.DirectWrite.DWTypography, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                // Called only while m_innerRef is set; the field is cleared immediately after a
                // normal return.
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Base disposal always follows the proxy's own step.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DxgiAdapter wrapper from the Dxgi namespace.
    /// </summary>
    internal sealed class DxgiAdapterProxy
        : PaintDotNet.SystemLayer.Native.arm64.Dxgi.DxgiAdapter, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Returns null once the adapter proxy has been disposed, despite the declared type.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // The base adapter is disposed even if the helper call failed.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy for the DxgiAdapter1 wrapper. It has the same members and disposal order as the
    /// DxgiAdapter proxy above.
    /// </summary>
    internal sealed class DxgiAdapter1Proxy
        : PaintDotNet.SystemLayer.Native.arm64.Dxgi.DxgiAdapter1, PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        public PaintDotNet.ComponentModel.IObjectRef InnerRef => m_innerRef!;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                // Clearing here makes every later Dispose call on this proxy skip the helper.
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // On the false path, a proxy with a set reference still goes through the
                    // helper once before base.Dispose(false).
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
