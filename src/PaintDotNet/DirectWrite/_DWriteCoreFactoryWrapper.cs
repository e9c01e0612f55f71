/*
 * Wraps a DirectWrite factory so that each text format it creates gets a custom font fallback.
 * That fallback maps all Unicode ranges to one font loaded from a file, then adds the system
 * fallback mappings. The font collection and the fallback are built lazily on the first
 * CreateTextFormat call, under one lock with double-checked null tests. Once built, they are
 * cached for the wrapper's lifetime and released in Dispose. When no font file path was given, no
 * fallback is built and text formats keep the factory's default behaviour.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Threading;

namespace PaintDotNet.DirectWrite
{
    internal sealed class DWriteCoreFactoryWrapper
        : DirectWriteFactoryWrapper
    {
        /// <summary>
        /// Path of the font file loaded into the fallback collection; null or empty means no
        /// fallback collection is built.
        /// </summary>
        private readonly string? fallbackFontFilePath;
        /// <summary>
        /// Family to map in the fallback; null or empty means the first family of the loaded
        /// collection is used.
        /// </summary>
        private readonly string? fallbackFontFamilyName;

        /// <summary>
        /// Built at most once and owned by this wrapper; stays null while no fallback collection
        /// can be made.
        /// </summary>
        private IFontFallback? fallbackFontFallback;
        /// <summary>
        /// Guards both lazy fields. GetFallbackFontFallbackNoAddRef calls
        /// GetFallbackFontCollectionNoAddRef while holding it, which works because a Win32 critical
        /// section can be re-entered by the thread that owns it.
        /// </summary>
        private readonly CriticalSection fallbackFontSync = new Win32CriticalSection();
        private IFontCollection? fallbackFontCollection;

        public DWriteCoreFactoryWrapper(IDirectWriteFactory factory, string? fallbackFontFilePath, string? fallbackFontFamilyName)
            : base(factory)
        {
            this.fallbackFontFilePath = fallbackFontFilePath;
            this.fallbackFontFamilyName = fallbackFontFamilyName;
        }

        protected override void Dispose(bool disposing)
        {
            // Both cached objects are released here, so the fallback attached to earlier text
            // formats must not be used after the wrapper is disposed.
            DisposableUtil.Free(ref this.fallbackFontCollection, disposing);
            DisposableUtil.Free(ref this.fallbackFontFallback, disposing);

            base.Dispose(disposing);
        }

        public override ITextFormat CreateTextFormat(
            string fontFamilyName,
            IFontCollection? fontCollection,
            FontWeight fontWeight,
            FontStyle fontStyle,
            FontStretch fontStretch,
            float fontSize,
            string? localeName = null)
        {
            var result = base.CreateTextFormat(fontFamilyName, fontCollection, fontWeight, fontStyle, fontStretch, fontSize, localeName);
            // The fallback is borrowed from the cache without taking a reference, so it must not
            // be disposed here.
            var fallback = GetFallbackFontFallbackNoAddRef();

            if (fallback is not null)
            {
                result.SetFontFallback(fallback);
            }

            return result;
        }

        /// <summary>
        /// Double-checked lazy creation of the fallback collection. A null result is not cached, so
        /// with no font path every call takes the lock and tries again.
        /// </summary>
        private IFontCollection? GetFallbackFontCollectionNoAddRef()
        {
            if (this.fallbackFontCollection is null)
            {
                using var scopedSync = this.fallbackFontSync.UseLock();

                if (this.fallbackFontCollection is null)
                {
                    this.fallbackFontCollection = CreateFontCollection(this, this.fallbackFontFilePath);
                }
            }

            return this.fallbackFontCollection;
        }

        private IFontFallback? GetFallbackFontFallbackNoAddRef()
        {
            if (this.fallbackFontFallback is null)
            {
                using var scopedSync = this.fallbackFontSync.UseLock();

                if (this.fallbackFontFallback is null)
                {
                    var fontCollection = GetFallbackFontCollectionNoAddRef();

                    if (fontCollection is null)
                    {
                        // The using scope releases the lock on this early return, and the caller
                        // then leaves the text format's fallback unchanged.
                        return null;
                    }

                    if (this.fallbackFontFallback is null)
                    {
                        this.fallbackFontFallback = CreateFontFallback(this, fontCollection, this.fallbackFontFamilyName);
                    }
                }
            }

            return this.fallbackFontFallback;
        }

        /// <summary>
        /// Builds the collection as file reference, then font set builder, then font set, then
        /// collection. The three intermediates are disposed when the method returns.
        /// </summary>
        private static IFontCollection? CreateFontCollection(IDirectWriteFactory factory, string? fontFilePath)
        {
            if (fontFilePath.IsNullOrEmpty())
            {
                return null;
            }

            using var systrace = Systrace.BeginEvent(nameof(DWriteCoreFactoryWrapper) + "::" + nameof(CreateFontCollection));

            using var fontFile = factory.CreateFontFileReference(fontFilePath);
            using var fontSetBuilder = factory.CreateFontSetBuilder();

            fontSetBuilder.AddFontFile(fontFile);

            using var fontSet = fontSetBuilder.CreateFontSet();
            return factory.CreateFontCollectionFromFontSet(fontSet);
        }

        private static IFontFallback CreateFontFallback(
            IDirectWriteFactory factory,
            IFontCollection fontCollection,
            string? fontFamilyName)
        {
            using var systrace = Systrace.BeginEvent(nameof(DWriteCoreFactoryWrapper) + "::" + nameof(CreateFontFallback));

            using var fontFallbackBuilder = factory.CreateFontFallbackBuilder();

            // Without a family name, family 0 of the collection is used, and its name is read in
            // the current UI culture with the default fallback to the first localized name.
            if (fontFamilyName.IsNullOrEmpty())
            {
                using var fontFamily = fontCollection.GetFontFamily(0);
                fontFamilyName = fontFamily.GetFamilyName();
            }

            // One mapping covers every Unicode range with the chosen family from the loaded
            // collection.
            fontFallbackBuilder.AddMapping([UnicodeRange.All], [fontFamilyName!], fontCollection);

            using var systemFontFallback = factory.GetSystemFontFallback();
            // The system fallback mappings are appended after the custom mapping.
            fontFallbackBuilder.AddMappings(systemFontFallback);

            return fontFallbackBuilder.CreateFontFallback();
        }
    }
}
