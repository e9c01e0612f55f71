/*
 * Defines one ComObjectRefFactory subclass per wrapped COM interface, each turning a raw COM
 * pointer into a managed IObjectRef wrapper, or wrapping an existing IObjectRef in an
 * IObjectRefProxy. Every factory holds a fixed, ordered list of candidate wrapper types and asks
 * each candidate's static TryCreate or TryCreateProxy in turn, stopping at the first non-null
 * result. If no candidate accepts the pointer, the method returns null. The two methods in one
 * class use the same candidate order, so both pick from the same list.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    /// <summary>
    /// Factory whose candidate list runs DxgiAdapter4, DxgiAdapter3, DxgiAdapter2, DxgiAdapter1,
    /// DxgiAdapter; it is the longest chain in this file.
    /// </summary>
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiAdapter_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// Tries each candidate in order and returns the first wrapper produced. Example: for a
        /// pointer that DxgiAdapter4 rejects but DxgiAdapter3 accepts, DxgiAdapter4.TryCreate
        /// returns null, DxgiAdapter3.TryCreate succeeds, and DxgiAdapter2, DxgiAdapter1 and
        /// DxgiAdapter are never called.
        /// </summary>
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // Stays null until a candidate succeeds; each nested check below runs only while it is
            // still null.
            IObjectRef? wrapper;

            // The untyped pointer is reinterpreted as IUnknown* for every candidate; only the
            // static type of the pointer changes.
            wrapper = DxgiAdapter4.TryCreate((IUnknown*)pUnknown);

            // Each nesting level is one fallback step. Reordering the calls changes which wrapper
            // type wins when a pointer is accepted by more than one candidate.
            if (wrapper is null)
            {
                wrapper = DxgiAdapter3.TryCreate((IUnknown*)pUnknown);

                if (wrapper is null)
                {
                    wrapper = DxgiAdapter2.TryCreate((IUnknown*)pUnknown);

                    if (wrapper is null)
                    {
                        wrapper = DxgiAdapter1.TryCreate((IUnknown*)pUnknown);

                        if (wrapper is null)
                        {
                            // Last fallback in this class; if DxgiAdapter.TryCreate also returns
                            // null, the method returns null.
                            wrapper = DxgiAdapter.TryCreate((IUnknown*)pUnknown);
                        }
                    }
                }
            }

            // Holds either the earliest-listed candidate's wrapper or null.
            return wrapper;
        }

        /// <summary>
        /// Same candidate order as TryCreateWrapper above, written as a ?? chain: the right side of
        /// each ?? is evaluated only when the left side is null, so later candidates are not called
        /// once one succeeds.
        /// </summary>
        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Each candidate receives the same innerRef, pointer and proxyOptions; none of them is
            // altered between attempts.
            return DxgiAdapter4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DxgiAdapter3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DxgiAdapter2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DxgiAdapter1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DxgiAdapter.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Same scheme as the previous factory, but the list ends at DxgiAdapter1, so DxgiAdapter is
    /// never tried here.
    /// </summary>
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiAdapter1_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            IObjectRef? wrapper;

            // Example: a pointer that only DxgiAdapter accepts makes all four calls in this method
            // return null, so the method returns null.
            wrapper = DxgiAdapter4.TryCreate((IUnknown*)pUnknown);

            if (wrapper is null)
            {
                wrapper = DxgiAdapter3.TryCreate((IUnknown*)pUnknown);

                if (wrapper is null)
                {
                    wrapper = DxgiAdapter2.TryCreate((IUnknown*)pUnknown);

                    if (wrapper is null)
                    {
                        // Final fallback for this class; its result, null or not, is what the
                        // method returns.
                        wrapper = DxgiAdapter1.TryCreate((IUnknown*)pUnknown);
                    }
                }
            }

            return wrapper;
        }

        /// <summary>
        /// The ?? chain stops at DxgiAdapter1, matching the end of TryCreateWrapper in this class.
        /// </summary>
        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DxgiAdapter4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DxgiAdapter3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DxgiAdapter2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DxgiAdapter1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Candidates are DxgiAdapter4, DxgiAdapter3 and DxgiAdapter2, in that order.
    /// </summary>
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiAdapter2_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            IObjectRef? wrapper;

            wrapper = DxgiAdapter4.TryCreate((IUnknown*)pUnknown);

            if (wrapper is null)
            {
                wrapper = DxgiAdapter3.TryCreate((IUnknown*)pUnknown);

                if (wrapper is null)
                {
                    // Final fallback; a pointer that only DxgiAdapter1 or DxgiAdapter would accept
                    // gives null here.
                    wrapper = DxgiAdapter2.TryCreate((IUnknown*)pUnknown);
                }
            }

            return wrapper;
        }

        /// <summary>
        /// Three-step ?? chain in the same order as TryCreateWrapper above.
        /// </summary>
        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DxgiAdapter4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DxgiAdapter3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DxgiAdapter2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Two candidates: DxgiAdapter4 first, then DxgiAdapter3.
    /// </summary>
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiAdapter3_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            IObjectRef? wrapper;

            wrapper = DxgiAdapter4.TryCreate((IUnknown*)pUnknown);

            if (wrapper is null)
            {
                // Reached only when DxgiAdapter4.TryCreate returned null.
                wrapper = DxgiAdapter3.TryCreate((IUnknown*)pUnknown);
            }

            return wrapper;
        }

        /// <summary>
        /// Two-step ?? chain; DxgiAdapter3.TryCreateProxy runs only when
        /// DxgiAdapter4.TryCreateProxy returns null.
        /// </summary>
        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DxgiAdapter4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DxgiAdapter3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, so there is no fallback: whatever DxgiAdapter4 returns, null included, is
    /// passed straight back.
    /// </summary>
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiAdapter4_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // Example: a pointer that DxgiAdapter3 accepts but DxgiAdapter4 rejects yields a
            // wrapper from the IDxgiAdapter3 factory but null from this one.
            return DxgiAdapter4.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DxgiAdapter4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Font face factory with candidates DWriteFontFace7, DWriteFontFace6 and DWriteFontFace5; the
    /// chain ends at DWriteFontFace5, so nothing past it is tried.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontFace_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            IObjectRef? wrapper;

            // Tried first; the nested checks below only run while the result is still null.
            wrapper = DWriteFontFace7.TryCreate((IUnknown*)pUnknown);

            if (wrapper is null)
            {
                wrapper = DWriteFontFace6.TryCreate((IUnknown*)pUnknown);

                if (wrapper is null)
                {
                    // Final fallback; if DWriteFontFace5 also returns null, the method returns
                    // null.
                    wrapper = DWriteFontFace5.TryCreate((IUnknown*)pUnknown);
                }
            }

            return wrapper;
        }

        /// <summary>
        /// Three-step ?? chain in the same order as TryCreateWrapper in this class.
        /// </summary>
        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteFontFace7.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DWriteFontFace6.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DWriteFontFace5.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Two candidates, DWriteFontFace7 then DWriteFontFace6, written with ??= instead of nested
    /// ifs.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontFace6_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            IObjectRef? wrapper;

            // The first attempt always runs; its result decides whether the next line calls
            // anything.
            wrapper = DWriteFontFace7.TryCreate((IUnknown*)pUnknown);
            // ??= evaluates its right side only when wrapper is null, so this matches the nested
            // if form used in the other factories.
            wrapper ??= DWriteFontFace6.TryCreate((IUnknown*)pUnknown);

            return wrapper;
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Same two-step order as TryCreateWrapper above.
            return DWriteFontFace7.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DWriteFontFace6.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate; DWriteFontFace7 is the only type this factory tries.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontFace7_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteFontFace7.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteFontFace7.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteFontFallback1; a pointer it rejects gives null from both methods.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontFallback_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // The result of TryCreate is returned unchanged, with no further fallback.
            return DWriteFontFallback1.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteFontFallback1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteFontFallbackBuilder, for both wrapper and proxy creation.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontFallbackBuilder_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteFontFallbackBuilder.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteFontFallbackBuilder.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteFontFamily2; no other type is tried.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontFamily_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteFontFamily2.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteFontFamily2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteFontFile, for both wrapper and proxy creation.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontFile_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteFontFile.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteFontFile.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteFontFileLoader; a rejected pointer yields null.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontFileLoader_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteFontFileLoader.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteFontFileLoader.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteFontList2; no other type is tried.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontList_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteFontList2.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteFontList2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteFontSet1, used by both methods.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontSet_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteFontSet1.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteFontSet1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteFontSetBuilder1, used by both methods.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IFontSetBuilder_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteFontSetBuilder1.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteFontSetBuilder1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteGlyphRunAnalysis, for both wrapper and proxy creation.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IGlyphRunAnalysis_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteGlyphRunAnalysis.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteGlyphRunAnalysis.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteInlineObject; both methods return its result unchanged.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IInlineObject_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteInlineObject.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteInlineObject.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteInMemoryFontFileLoader, for both wrapper and proxy creation.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IInMemoryFontFileLoader_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteInMemoryFontFileLoader.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteInMemoryFontFileLoader.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteLocalizedStrings; a rejected pointer yields null.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_ILocalizedStrings_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteLocalizedStrings.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteLocalizedStrings.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteNumberSubstitution, used by both methods.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_INumberSubstitution_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteNumberSubstitution.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteNumberSubstitution.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWritePaintReader, for both wrapper and proxy creation.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_IPaintReader_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWritePaintReader.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWritePaintReader.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteTextFormat3; no other type is tried.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_ITextFormat_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteTextFormat3.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteTextFormat3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteTextLayout4, used by both methods.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_ITextLayout_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteTextLayout4.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteTextLayout4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteRenderingParams3, for both wrapper and proxy creation.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_ITextRenderingParameters_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteRenderingParams3.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return DWriteRenderingParams3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Single candidate, DWriteTypography; both methods return its result unchanged.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectWrite_ITypography_Factory : ComObjectRefFactory
    {
        public override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DWriteTypography.TryCreate((IUnknown*)pUnknown);
        }

        public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // The proxy gets the same innerRef and proxyOptions that were passed in; a null result
            // is returned as is.
            return DWriteTypography.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
