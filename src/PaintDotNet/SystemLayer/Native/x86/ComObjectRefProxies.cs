/*
 * Defines sealed proxy subclasses of several wrapper types from the Direct2D1, Direct3D11,
 * DirectWrite and Dxgi namespaces, each also implementing IObjectRefProxy so it can expose an
 * inner object reference through InnerRef. Every class follows the same pattern: two private
 * fields hold the inner reference and the proxy options, and a sealed Dispose override calls a
 * private OnDispose before the base class's Dispose. OnDispose passes the proxy, its inner
 * reference, the options and the disposing flag to ComObjectRefProxyHelper.OnDispose, then clears
 * the field, so a later disposal sees null and does nothing. Because the base Dispose runs in a
 * finally block, the wrapped base object is torn down even if the helper throws. The proxy's own
 * cleanup always runs while the base object is still undisposed. None of the classes adds other
 * members, so they differ only in which base type they extend.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.SystemLayer.Native.x86.Direct2D1;
using PaintDotNet.SystemLayer.Native.x86.Direct3D11;
using PaintDotNet.SystemLayer.Native.x86.DirectWrite;
using PaintDotNet.SystemLayer.Native.x86.Dxgi;
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer.Native.x86
{
    namespace ComponentModel
    {
        /// <summary>
        /// Proxy over D2DTessellationSink. It inherits every member of the base unchanged except
        /// disposal, which first releases the inner reference through the shared helper and then
        /// disposes the base.
        /// </summary>
        internal sealed class TessellationSinkRefProxy : D2DTessellationSink, IObjectRefProxy
        {
            /// <summary>
            /// Holds the reference this proxy stands in for. It goes back to null once OnDispose
            /// has handed it to the helper.
            /// </summary>
            private IObjectRef? m_innerRef;
            /// <summary>
            /// Options passed to the helper unchanged on each disposal. Nothing in this class reads
            /// them otherwise.
            /// </summary>
            private ObjectRefProxyOptions m_proxyOptions;
            /// <summary>
            /// Returns null after disposal because OnDispose clears the field, so callers must
            /// handle a null result.
            /// </summary>
            public IObjectRef? InnerRef => m_innerRef;
            /// <summary>
            /// The MarshalAs U1 attribute only changes how the bool is represented when it is
            /// marshaled to native code. The direct managed calls from Dispose are not affected by
            /// it.
            /// </summary>
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // Reads the field into a local once, so the null test and the helper call use the
                // same value.
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // Passes this proxy, the captured reference, the stored options and the
                    // caller's disposing flag to the shared helper, which does the actual release
                    // work.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    // The field is cleared only after the helper returns, so a repeated Dispose
                    // skips the helper. If the helper throws, the field keeps its value and a
                    // later Dispose calls the helper again.
                    m_innerRef = null;
                }
            }

            /// <summary>
            /// Sealed, so no derived type can change the order of the two steps. The branches
            /// differ only in the literal passed down, and that literal always equals disposing.
            /// </summary>
            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Placed in finally so the base wrapper is disposed even when the helper
                        // throws. Any exception still propagates once this call returns.
                        base.Dispose(true);
                    }
                }
                else
                {
                    // The false branch follows the same order. In the usual dispose pattern, a
                    // false flag means the call did not come from an explicit Dispose.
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
        /// Proxy over D2DTransform that reuses the shared disposal pattern. Only teardown is
        /// overridden; every other member comes from the base.
        /// </summary>
        internal sealed class TransformRefProxy : D2DTransform, IObjectRefProxy
        {
            /// <summary>
            /// Non-null only until the first successful OnDispose, and InnerRef reports the same
            /// value.
            /// </summary>
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // The local copy keeps the null check and the helper argument consistent.
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    // Clearing the field here makes later disposals of this TransformRefProxy do
                    // nothing on the proxy side.
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Runs whether or not the helper succeeded, and always after it, so the
                        // base D2DTransform is still intact while the helper works.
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
        /// Proxy over D2DTransformedGeometry. It adds nothing except routing disposal through the
        /// inner reference before the base type's own Dispose.
        /// </summary>
        internal sealed class TransformedGeometryRefProxy : D2DTransformedGeometry, IObjectRefProxy
        {
            /// <summary>
            /// The inner reference released by OnDispose. It is null after that.
            /// </summary>
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // The disposing flag is forwarded as received, so the helper can tell an
                    // explicit disposal from a false-flag call.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            /// <summary>
            /// Both branches run OnDispose first and base.Dispose second. The base call sits in
            /// finally, so it is never skipped.
            /// </summary>
            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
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
                        // The same guarantee holds on the false-flag path: the base is disposed
                        // even if the helper throws.
                        base.Dispose(false);
                    }
                }
            }
        }

        /// <summary>
        /// Proxy over D2DTransformedImageSource with the common inner-reference disposal added.
        /// </summary>
        internal sealed class TransformedImageSourceRefProxy : D2DTransformedImageSource, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            /// <summary>
            /// Callers reading InnerRef after disposal get null, not the released reference.
            /// </summary>
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // The field is read once; if it is already null, this disposal leaves the helper
                // alone.
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    // If the helper throws, this assignment is skipped and the reference remains
                    // visible through InnerRef.
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Disposes the base D2DTransformedImageSource after proxy cleanup, even on
                        // failure.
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
        /// Proxy over D2DTransformGraph. Its disposal releases the inner reference first and the
        /// base graph object second.
        /// </summary>
        internal sealed class TransformGraphRefProxy : D2DTransformGraph, IObjectRefProxy
        {
            /// <summary>
            /// Stays set until OnDispose succeeds, which makes OnDispose safe to reach more than
            /// once.
            /// </summary>
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // All proxy-specific release logic is delegated to ComObjectRefProxyHelper.
                    // This class only supplies its own instance, the reference, the options and
                    // the flag.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Placed in finally so the base disposal does not depend on the outcome of
                        // the helper.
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
        /// Proxy over D2DTransformNode using the shared two-step disposal.
        /// </summary>
        internal sealed class TransformNodeRefProxy : D2DTransformNode, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            /// <summary>
            /// Returns the current inner reference, which is null once disposal has released it.
            /// </summary>
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // Receives this proxy as its first argument, so the helper can act on the
                    // proxy and its reference together.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            /// <summary>
            /// Sealed override. Changing the order of the two steps here would let the base
            /// D2DTransformNode be disposed before its inner reference is released.
            /// </summary>
            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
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
                        base.Dispose(false);
                    }
                }
            }
        }

        /// <summary>
        /// Proxy over D3D11Device. Disposal releases the inner reference through the helper, then
        /// disposes the device wrapper.
        /// </summary>
        internal sealed class D3D11DeviceRefProxy : D3D11Device, IObjectRefProxy
        {
            /// <summary>
            /// The reference given to the helper on the first disposal. After that it is null.
            /// </summary>
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // Captured locally so the same reference is both tested and handed on.
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    // Clearing the field stops a second Dispose on this device proxy from passing
                    // the reference to the helper again.
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Always reached, so the base D3D11Device is disposed even if proxy
                        // cleanup throws.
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
        /// Proxy over D3D11DeviceChild with the same inner-reference release on disposal.
        /// </summary>
        internal sealed class D3D11DeviceChildRefProxy : D3D11DeviceChild, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            /// <summary>
            /// Reads the field that OnDispose clears, so it becomes null after disposal.
            /// </summary>
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // The options stored on this proxy go to the helper unchanged, together with
                    // the disposing flag.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // The base D3D11DeviceChild is disposed after the helper, inside finally.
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
        /// Proxy over D3D11DeviceContext that follows the shared disposal order.
        /// </summary>
        internal sealed class D3D11DeviceContextRefProxy : D3D11DeviceContext, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            /// <summary>
            /// Null after disposal. A non-null value means the helper has not yet completed for
            /// this proxy.
            /// </summary>
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // Helper call for the context proxy. Any exception from it propagates, but
                    // only after the finally block below has run.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Disposes the D3D11DeviceContext base regardless of what the helper did.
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
        /// Proxy over DWFactory. Only disposal differs from the base: the inner reference is
        /// released first.
        /// </summary>
        internal sealed class DWriteFactoryRefProxy : DWFactory, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            /// <summary>
            /// Exposes the inner reference, which is null after disposal.
            /// </summary>
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // Hands the factory proxy and its reference to the shared helper.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Placed in finally so the base DWFactory is always disposed after proxy
                        // cleanup is attempted.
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
        /// Proxy over DWFont that uses the common release-then-dispose sequence.
        /// </summary>
        internal sealed class DWriteFontRefProxy : DWFont, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // A null field means disposal already ran, so the helper call is skipped.
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    // Clearing the field after the helper call is what makes repeated disposal
                    // harmless on the proxy side.
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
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
                        base.Dispose(false);
                    }
                }
            }
        }

        /// <summary>
        /// Proxy over DWFontCollection with the shared inner-reference disposal.
        /// </summary>
        internal sealed class DWriteFontCollectionRefProxy : DWFontCollection, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // Forwards the flag as received; on the false branch, the helper gets false.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Base teardown follows proxy teardown in every case.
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
        /// Proxy over DWFontFamily. Disposal releases the inner reference, then the base.
        /// </summary>
        internal sealed class DWriteFontFamilyRefProxy : DWFontFamily, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            /// <summary>
            /// Becomes null as soon as OnDispose completes for this family proxy.
            /// </summary>
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Still runs if ComObjectRefProxyHelper.OnDispose throws.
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
        /// Proxy over DWFontList using the same two-step disposal.
        /// </summary>
        internal sealed class DWriteFontListRefProxy : DWFontList, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // Snapshot of the field. The helper is skipped when it is already null.
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Disposes the DWFontList base after the proxy step, even if that step
                        // failed.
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
        /// Proxy over DWGdiInterop with the common disposal override.
        /// </summary>
        internal sealed class DWriteGdiInteropRefProxy : DWGdiInterop, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // Same helper call as in the other proxies, passing this instance, its
                    // reference, options and flag.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // The finally block keeps the base DWGdiInterop disposal unconditional.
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
        /// Proxy over DWInlineObject that releases its inner reference before base disposal.
        /// </summary>
        internal sealed class DWriteInlineObjectRefProxy : DWInlineObject, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    // After this assignment, InnerRef returns null for the inline object proxy.
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Base disposal runs last on both paths.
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
        /// Proxy over DWLocalizedStrings using the shared pattern.
        /// </summary>
        internal sealed class DWriteLocalizedStringsRefProxy : DWLocalizedStrings, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // Delegates release of the inner reference; nothing else is cleaned up here.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Reached whether or not the helper threw.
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
        /// Proxy over DWTextFormat. Disposal goes through OnDispose before the base.
        /// </summary>
        internal sealed class DWriteTextFormatRefProxy : DWTextFormat, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // Local read so the check and the call agree on a single reference.
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Disposes the DWTextFormat base after proxy cleanup.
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
        /// Proxy over DWTextLayout with the same inner-reference handling on disposal.
        /// </summary>
        internal sealed class DWriteTextLayoutRefProxy : DWTextLayout, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    // Clearing the field marks this layout proxy as released, so later OnDispose
                    // calls do nothing.
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Runs even if releasing the inner reference failed.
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
        /// Proxy over DWTextRenderingParams that follows the shared disposal order.
        /// </summary>
        internal sealed class DWriteTextRenderingParamsRefProxy : DWTextRenderingParams, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // Sends the rendering-params proxy and its stored reference and options to the
                    // helper.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // The base is disposed after the helper, inside finally.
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
        /// Proxy over DWTypography using the common release-then-dispose override.
        /// </summary>
        internal sealed class DWriteTypographyRefProxy : DWTypography, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // If this is null, the typography proxy was already disposed and the helper is not
                // called.
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Guarantees base DWTypography disposal after proxy cleanup.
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
        /// Proxy over DxgiAdapter. Disposal releases the inner reference first, then the adapter
        /// base.
        /// </summary>
        internal sealed class DxgiAdapterRefProxy : DxgiAdapter, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    // Adapter proxy's helper call. It receives the disposing flag exactly as
                    // passed to Dispose.
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // Placed in finally so the DxgiAdapter base is disposed even if the helper
                        // throws.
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
        /// Proxy over DxgiAdapter1 with the same two-step disposal as the DxgiAdapter proxy above.
        /// </summary>
        internal sealed class DxgiAdapter1RefProxy : DxgiAdapter1, IObjectRefProxy
        {
            private IObjectRef? m_innerRef;
            private ObjectRefProxyOptions m_proxyOptions;
            public IObjectRef? InnerRef => m_innerRef;
            private void OnDispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // Captures the inner reference once before testing it.
                var innerRef = m_innerRef;
                if (innerRef is not null)
                {
                    ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                    // Cleared after a successful helper call, so disposing this proxy twice only
                    // releases the reference once.
                    m_innerRef = null;
                }
            }

            protected override sealed void Dispose(
                [MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        OnDispose(true);
                    }
                    finally
                    {
                        // The base DxgiAdapter1 disposal always follows the proxy step.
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
                        // On the false-flag path too, base disposal runs after OnDispose, whatever
                        // the outcome.
                        base.Dispose(false);
                    }
                }
            }
        }
    }
}
