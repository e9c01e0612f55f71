/*
 * Process-wide cache that maps TextRenderingParameters values to the objects built from them, so
 * lookups with equal settings return one stored object. On a miss, GetOrAdd calls the static
 * Create, which asks DirectWriteFactory.Instance for a custom object. The cache also lazily
 * captures the factory's default rendering parameters, both as an object and as a value, along
 * with the system font smoothing settings. Refresh discards the whole instance so that all of
 * these are read again on next use.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;
using PaintDotNet.Collections;

namespace PaintDotNet.DirectWrite
{
    internal sealed partial class TextRenderingParametersCache
    {
        private static TextRenderingParametersCache? instance;

        private readonly ConcurrentDictionary<TextRenderingParameters, ITextRenderingParameters> cache;
        private readonly Func<TextRenderingParameters, ITextRenderingParameters> cacheValueFactory;

        private readonly Lazy<ITextRenderingParameters> lazyDefaultTextRenderingParameters;

        // cache it instead of making a new one each time.
        private readonly Lazy<TextRenderingParameters> lazyDefaultTextRenderingParametersValue;

        private readonly Lazy<bool> lazySystemInformationIsFontSmoothingEnabledCache;

        private readonly Lazy<int> lazySystemInformationFontSmoothingTypeCache;

        /// <summary>
        /// Created on first access and again after each Refresh; an instance obtained before
        /// Refresh keeps its old cache and captured settings.
        /// </summary>
        public static TextRenderingParametersCache Instance => instance ?? (instance = new TextRenderingParametersCache());

        public static void Refresh()
        {
            instance = null;
        }

        public bool IsFontSmoothingEnabled => this.lazySystemInformationIsFontSmoothingEnabledCache.Value;

        public int FontSmoothingType => this.lazySystemInformationFontSmoothingTypeCache.Value;

        public TextRenderingParametersCache()
        {
            this.cache = ConcurrentDictionaryUtil.Create<TextRenderingParameters, ITextRenderingParameters>(ConcurrencyLevel.SingleThreaded);
            this.cacheValueFactory = Create;

            this.lazyDefaultTextRenderingParameters = new Lazy<ITextRenderingParameters>(
                () =>
                {
                    var factory = DirectWriteFactory.Instance;
                    return factory.CreateTextRenderingParameters();
                },
                LazyThreadSafetyMode.ExecutionAndPublication);

            // Built from the default object, so reading this value also creates that object if it
            // does not exist yet.
            this.lazyDefaultTextRenderingParametersValue = new Lazy<TextRenderingParameters>(
                () => new TextRenderingParameters(this.lazyDefaultTextRenderingParameters.Value),
                LazyThreadSafetyMode.ExecutionAndPublication);

            // Read once per cache instance; a later change to the system setting is only seen
            // after Refresh.
            this.lazySystemInformationIsFontSmoothingEnabledCache = new Lazy<bool>(
                () => SystemInformation.IsFontSmoothingEnabled,
                LazyThreadSafetyMode.ExecutionAndPublication);

            this.lazySystemInformationFontSmoothingTypeCache = new Lazy<int>(
                () => SystemInformation.FontSmoothingType,
                LazyThreadSafetyMode.ExecutionAndPublication);
        }

        private static ITextRenderingParameters Create(TextRenderingParameters parameters)
        {
            var factory = DirectWriteFactory.Instance;
            return parameters.Create(factory);
        }

        public ITextRenderingParameters GetNoAddRef(in TextRenderingParameters props)
        {
            // Under contention GetOrAdd may run the factory more than once for one key, but only
            // one result is stored and returned to every caller.
            return this.cache.GetOrAdd(props, this.cacheValueFactory);
        }

        public TextRenderingParameters GetDefaultValue() => this.lazyDefaultTextRenderingParametersValue.Value;
    }
}
