/*
 * Wraps DirectWrite object references in proxies that forward each call to the wrapped object.
 * Each factory takes a general IObjectRef, casts it to one specific interface, and builds the
 * matching proxy with the options it was given. Each proxy constructor checks the wrapped object
 * for disposal before the proxy is handed out. After that, every member checks the proxy's own
 * disposal state and then forwards its arguments and result unchanged to InnerRef. Apart from what
 * the ObjectRefProxy base holds, the proxies keep no state, so a call does nothing but check
 * disposal and forward.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    /// <summary>
    /// Builds proxies for font files. The caller must pass an object that implements IFontFile,
    /// because the cast throws InvalidCastException for any other type.
    /// </summary>
    internal sealed class IFontFileProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast is the only type check the factory does. The options are passed on
            // untouched, so the proxy and its base decide what they mean.
            return new IFontFileProxy((IFontFile)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Forwarding proxy for IFontFile. Through ObjectRefProxy&lt;IFontFile&gt;, InnerRef is typed
    /// as IFontFile, so each member calls the interface directly with no cast.
    /// </summary>
    internal sealed class IFontFileProxy
        : ObjectRefProxy<IFontFile>, IFontFile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontFileProxy(IFontFile objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // This checks the wrapped object, not the proxy, so a reference that is already
            // disposed is rejected at construction. Without it, the failure would surface only at
            // the first forwarded call.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontFileAnalysis Analyze()
        {
            // Each member runs this check on the proxy itself before using InnerRef. A proxy that
            // has been disposed therefore fails here, even if the object it wraps is still alive.
            VerifyNotDisposed();
            // The analysis result is returned exactly as the inner object produced it, with no
            // caching in the proxy.
            return this.InnerRef.Analyze();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontFileLoader GetLoader()
        {
            VerifyNotDisposed();
            // The loader is returned as the inner object gave it. The proxy does not wrap it in a
            // loader proxy, so the caller holds the inner object's own reference.
            return this.InnerRef.GetLoader();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ReadOnlyMemory<byte> GetReferenceKey()
        {
            VerifyNotDisposed();
            // The key memory is handed back without copying, so the caller sees whatever buffer
            // the inner object exposes.
            return this.InnerRef.GetReferenceKey();
        }

        /// <summary>
        /// Obsolete with error set to true makes any source call to this member a compile error.
        /// The proxy still has to implement it because its interface inherits IInternalImpl. The
        /// body casts InnerRef to reach the inner object's explicit implementation.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Builds IFontFileLoaderProxy instances. It throws InvalidCastException if the reference does
    /// not implement IFontFileLoader.
    /// </summary>
    internal sealed class IFontFileLoaderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFontFileLoaderProxy((IFontFileLoader)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Loader proxy with no members of its own. Apart from the construction check and the base
    /// class, it only carries the IInternalImpl forwarder.
    /// </summary>
    internal sealed class IFontFileLoaderProxy
        : ObjectRefProxy<IFontFileLoader>, IFontFileLoader
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontFileLoaderProxy(IFontFileLoader objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Rejects a loader that is already disposed at the moment it is wrapped.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Same pattern as the other proxies: it cannot be called from source, and it checks
        /// disposal before forwarding to the inner object's explicit implementation.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates font list proxies and requires the reference to implement IFontList.
    /// </summary>
    internal sealed class IFontListProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFontListProxy((IFontList)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Proxy for a font list. It exposes the owning collection, the count and indexed access, each
    /// gated by the proxy's disposal check.
    /// </summary>
    internal sealed class IFontListProxy
        : ObjectRefProxy<IFontList>, IFontList
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontListProxy(IFontList objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// The collection comes back as the inner list returned it, not wrapped in a new proxy.
        /// </summary>
        public IFontCollection FontCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.FontCollection;
            }
        }

        /// <summary>
        /// The count is read from the inner list on every access rather than stored at
        /// construction.
        /// </summary>
        public int FontCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.FontCount;
            }
        }

        /// <summary>
        /// The index goes through unchanged. Whatever the inner list does with a negative index or
        /// one at or past FontCount is what the caller gets.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFont GetFont(int index)
        {
            VerifyNotDisposed();
            return this.InnerRef.GetFont(index);
        }

        /// <summary>
        /// Explicit IInternalImpl member, made uncallable from source by the Obsolete error flag.
        /// It forwards only after the proxy's disposal check passes.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates font set proxies and throws InvalidCastException if the reference does not implement
    /// IFontSet.
    /// </summary>
    internal sealed class IFontSetProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFontSetProxy((IFontSet)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Proxy for a font set. Its only data member is the count, read through to the inner set.
    /// </summary>
    internal sealed class IFontSetProxy
        : ObjectRefProxy<IFontSet>, IFontSet
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontSetProxy(IFontSet objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Checked for disposal on every read. A count taken before the proxy was disposed cannot
        /// be refreshed afterwards.
        /// </summary>
        public int FontCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.FontCount;
            }
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates font set builder proxies from references that implement IFontSetBuilder.
    /// </summary>
    internal sealed class IFontSetBuilderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFontSetBuilderProxy((IFontSetBuilder)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Proxy for a builder. Files are added through AddFontFile and the set is produced by
    /// CreateFontSet, both forwarded in the order the caller makes them.
    /// </summary>
    internal sealed class IFontSetBuilderProxy
        : ObjectRefProxy<IFontSetBuilder>, IFontSetBuilder
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontSetBuilderProxy(IFontSetBuilder objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// The font file is passed to the inner builder as given. If it is itself a proxy, the
        /// inner builder receives the proxy object and not the file it wraps.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddFontFile(IFontFile fontFile)
        {
            VerifyNotDisposed();
            this.InnerRef.AddFontFile(fontFile);
        }

        /// <summary>
        /// The set is created by the inner builder and returned without a proxy around it. Files
        /// added after this call are handled entirely by the inner builder.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontSet CreateFontSet()
        {
            VerifyNotDisposed();
            return this.InnerRef.CreateFontSet();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates glyph run analysis proxies and requires the reference to implement
    /// IGlyphRunAnalysis.
    /// </summary>
    internal sealed class IGlyphRunAnalysisProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IGlyphRunAnalysisProxy((IGlyphRunAnalysis)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Proxy for glyph run analysis. It forwards the alpha texture bounds query, the texture fill
    /// and the blend parameter query.
    /// </summary>
    internal sealed class IGlyphRunAnalysisProxy
        : ObjectRefProxy<IGlyphRunAnalysis>, IGlyphRunAnalysis
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGlyphRunAnalysisProxy(IGlyphRunAnalysis objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// The bounds and the alphaValues extent are forwarded as given. Any match between the
        /// extent's length and the bounds' area is left to the inner object, because the proxy
        /// checks neither.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CreateAlphaTexture(GlyphRunAnalysisTextureType textureType, RectInt32 textureBounds, ExtentPtr<byte> alphaValues)
        {
            VerifyNotDisposed();
            this.InnerRef.CreateAlphaTexture(textureType, textureBounds, alphaValues);
        }

        /// <summary>
        /// The rendering parameters object is passed through as is, and the blend parameters value
        /// is returned as produced.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GlyphRunAlphaBlendParameters GetAlphaBlendParameters(ITextRenderingParameters renderingParameters)
        {
            VerifyNotDisposed();
            return this.InnerRef.GetAlphaBlendParameters(renderingParameters);
        }

        /// <summary>
        /// The texture type is forwarded unchanged, and the resulting rectangle is returned by
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectInt32 GetAlphaTextureBounds(GlyphRunAnalysisTextureType textureType)
        {
            VerifyNotDisposed();
            return this.InnerRef.GetAlphaTextureBounds(textureType);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates inline object proxies from references that implement IInlineObject.
    /// </summary>
    internal sealed class IInlineObjectProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IInlineObjectProxy((IInlineObject)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Proxy for an inline object. It has four read-only properties and a Draw method, each checked
    /// against the proxy's disposal state.
    /// </summary>
    internal sealed class IInlineObjectProxy
        : ObjectRefProxy<IInlineObject>, IInlineObject
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IInlineObjectProxy(IInlineObject objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Like the other properties here, this reads the inner value on every access. Nothing is
        /// cached, so changes in the inner object show through.
        /// </summary>
        public BreakCondition BreakConditionAfter
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.BreakConditionAfter;
            }
        }

        public BreakCondition BreakConditionBefore
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.BreakConditionBefore;
            }
        }

        /// <summary>
        /// The metrics value is returned as the inner object supplies it.
        /// </summary>
        public InlineObjectMetrics Metrics
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.Metrics;
            }
        }

        public OverhangMetrics OverhangMetrics
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.OverhangMetrics;
            }
        }

        /// <summary>
        /// All six arguments are forwarded in the same order, including a null drawing context or a
        /// null drawing effect. The proxy adds no checks beyond disposal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Draw(
            object? clientDrawingContext,
            ITextRenderer renderer,
            Point2Float origin,
            bool isSideways,
            bool isRightToLeft,
            IObjectRef? clientDrawingEffect)
        {
            VerifyNotDisposed();
            this.InnerRef.Draw(clientDrawingContext, renderer, origin, isSideways, isRightToLeft, clientDrawingEffect);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates in-memory font file loader proxies from references that implement
    /// IInMemoryFontFileLoader.
    /// </summary>
    internal sealed class IInMemoryFontFileLoaderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IInMemoryFontFileLoaderProxy((IInMemoryFontFileLoader)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Proxy for an in-memory font file loader. It exposes the file count and the creation of file
    /// references.
    /// </summary>
    internal sealed class IInMemoryFontFileLoaderProxy
        : ObjectRefProxy<IInMemoryFontFileLoader>, IInMemoryFontFileLoader
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IInMemoryFontFileLoaderProxy(IInMemoryFontFileLoader objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// The count is read from the inner loader on each access, so it reflects files added
        /// through any path.
        /// </summary>
        public int FileCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.FileCount;
            }
        }

        /// <summary>
        /// The factory, the data extent and an owner that may be null are all forwarded unchanged.
        /// The returned font file is the inner object's result, not wrapped in an IFontFileProxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontFile CreateInMemoryFontFileReference(IDirectWriteFactory factory, ExtentPtr<byte> fontData, IObjectRef? ownerObject)
        {
            VerifyNotDisposed();
            return this.InnerRef.CreateInMemoryFontFileReference(factory, fontData, ownerObject);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates localized strings proxies and throws InvalidCastException for references that do not
    /// implement ILocalizedStrings.
    /// </summary>
    internal sealed class ILocalizedStringsProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ILocalizedStringsProxy((ILocalizedStrings)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Proxy over an indexed list of locale names and strings. The same index selects both the
    /// locale name and the string.
    /// </summary>
    internal sealed class ILocalizedStringsProxy
        : ObjectRefProxy<ILocalizedStrings>, ILocalizedStrings
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILocalizedStringsProxy(ILocalizedStrings objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.Count;
            }
        }

        /// <summary>
        /// The index goes through unchanged, with no range check against Count in the proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string GetLocaleName(int index)
        {
            VerifyNotDisposed();
            return this.InnerRef.GetLocaleName(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string GetString(int index)
        {
            VerifyNotDisposed();
            return this.InnerRef.GetString(index);
        }

        /// <summary>
        /// The locale name is passed through, including null. The returned index is exactly the
        /// inner object's answer, whatever it uses for not found.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int IndexOfLocaleName(string localeName)
        {
            VerifyNotDisposed();
            return this.InnerRef.IndexOfLocaleName(localeName);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates number substitution proxies from references that implement INumberSubstitution.
    /// </summary>
    internal sealed class INumberSubstitutionProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new INumberSubstitutionProxy((INumberSubstitution)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Proxy for number substitution. It has no members of its own beyond construction and the
    /// IInternalImpl forwarder.
    /// </summary>
    internal sealed class INumberSubstitutionProxy
        : ObjectRefProxy<INumberSubstitution>, INumberSubstitution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public INumberSubstitutionProxy(INumberSubstitution objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Blocked from source calls by the Obsolete error flag. It forwards after the proxy's
        /// disposal check.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates paint reader proxies and requires the reference to implement IPaintReader.
    /// </summary>
    internal sealed class IPaintReaderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IPaintReaderProxy((IPaintReader)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Proxy for a paint reader. The inner reader keeps its own position, and each move or set call
    /// is forwarded in the order the caller makes it, so the proxy never reorders or batches calls.
    /// </summary>
    internal sealed class IPaintReaderProxy
        : ObjectRefProxy<IPaintReader>, IPaintReader
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPaintReaderProxy(IPaintReader objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// The start index and the caller's span are forwarded without a length check. Passing a
        /// span copies no elements.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetGradientStopColors(int firstGradientStopIndex, Span<PaintColor> gradientStopColors)
        {
            VerifyNotDisposed();
            this.InnerRef.GetGradientStopColors(firstGradientStopIndex, gradientStopColors);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetGradientStops(int firstGradientStopIndex, Span<GradientStop> gradientStops)
        {
            VerifyNotDisposed();
            this.InnerRef.GetGradientStops(firstGradientStopIndex, gradientStops);
        }

        /// <summary>
        /// Returns whatever element the inner reader reports after moving. The proxy tracks no
        /// position of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintElement MoveToFirstChild()
        {
            VerifyNotDisposed();
            return this.InnerRef.MoveToFirstChild();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintElement MoveToNextSibling()
        {
            VerifyNotDisposed();
            return this.InnerRef.MoveToNextSibling();
        }

        /// <summary>
        /// Returns nothing, so any effect of moving to the parent is visible only through later
        /// calls to the inner reader.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MoveToParent()
        {
            VerifyNotDisposed();
            this.InnerRef.MoveToParent();
        }

        /// <summary>
        /// The palette index is forwarded with no range check in the proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetColorPaletteIndex(int colorPaletteIndex)
        {
            VerifyNotDisposed();
            this.InnerRef.SetColorPaletteIndex(colorPaletteIndex);
        }

        /// <summary>
        /// The three-part tuple from the inner reader is returned as is. The proxy neither splits
        /// it nor checks it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (
            PaintElement element, 
            RectFloat paintBounds, 
            PaintAttributes paintAttributes) SetCurrentGlyph(int glyphIndex)
        {
            VerifyNotDisposed();
            return this.InnerRef.SetCurrentGlyph(glyphIndex);
        }

        /// <summary>
        /// The palette entries span is passed through without copying or checking its length.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetCustomColorPalette(ReadOnlySpan<ColorRgba128Float> paletteEntries)
        {
            VerifyNotDisposed();
            this.InnerRef.SetCustomColorPalette(paletteEntries);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextColor(ColorRgba128Float textColor)
        {
            VerifyNotDisposed();
            this.InnerRef.SetTextColor(textColor);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates text analysis source proxies from references that implement ITextAnalysisSource.
    /// </summary>
    internal sealed class ITextAnalysisSourceProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // As in the other factories, the cast throws InvalidCastException before any proxy is
            // built if the reference has the wrong type.
            return new ITextAnalysisSourceProxy((ITextAnalysisSource)objectRef, proxyOptions);
        }
    }
}
