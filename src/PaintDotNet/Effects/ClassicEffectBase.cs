/*
 * Base for classic-generation effects. It keeps the name, image, submenu name and frozen options,
 * and derives a fixed read-only bitmap render info from those options. It implements IEffect on
 * top of abstract hooks that subclasses fill in for initialization, renderer creation and the
 * config dialog. Initialize may be called once with services and an environment. Until then
 * Services falls back to a lazily built default provider, and the environment to default
 * parameters. Effect metadata is built once per concrete type and shared through a static map,
 * with each instance holding its own reference.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Gpu;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Threading;
using TerraFX.Interop.Windows;
using static PaintDotNet.Diagnostics.Validate;

namespace PaintDotNet.Effects
{
    public abstract class ClassicEffectBase
        : RefTrackedObject, IEffect
    {
        /// <summary>
        /// Used only while no service provider has been set; OnDispose disposes it only if its
        /// value was created.
        /// </summary>
        private Lazy<IServiceProvider>? lazyDefaultServiceProvider;
        private IServiceProvider? services;
        /// <summary>
        /// Null until Category is first read; after that it holds the attribute's category or the
        /// fallback.
        /// </summary>
        private EffectCategory? cachedCategory;
        private readonly string name;
        private IBitmapSource? image;
        private IEffectInfo2? effectInfo;
        private readonly string? submenuName;
        private IEffectEnvironment? environment;
        private readonly EffectOptions options;
        /// <summary>
        /// Fixed at construction; for classic effects the output format is always Bgra32.
        /// </summary>
        private readonly IReadOnlyBitmapEffectRenderInfo bitmapRenderInfo;
        private bool isInitialized;

        /// <summary>
        /// Shared by all instances and keyed by concrete effect type, so each type keeps one stored
        /// EffectInfo.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, EffectInfo> effectInfoMap =
            ConcurrentDictionaryUtil.Create<Type, EffectInfo>(ConcurrencyLevel.Infinite);

        /// <summary>
        /// The true argument makes any reference to this member a compile-time error, except from
        /// code that is itself marked obsolete.
        /// </summary>
        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected ClassicEffectBase(string name, IBitmapSource image, string? submenuName, EffectOptions options)
            : this(name, (object?)image, submenuName, options)
        {
        }

        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected ClassicEffectBase(string name, Image image, string? submenuName, EffectOptions options)
            : this(name, (object?)image, submenuName, options)
        {
        }

        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected ClassicEffectBase(string name, string? submenuName, EffectOptions options)
            : this(name, (object?)null, submenuName, options)
        {
        }

        /// <summary>
        /// The three other constructors funnel here with the image typed as object, so an
        /// IBitmapSource, an Image or null all reach the image lookup.
        /// </summary>
        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private ClassicEffectBase(string name, object? image, string? submenuName, EffectOptions options)
        {
            // The name must contain non-whitespace text and options must be non-null; Check throws
            // otherwise.
            Validate
                .Begin()
                .IsNotNullOrWhiteSpace(name)
                .IsNotNull(options)
                .Check();

            this.lazyDefaultServiceProvider = new Lazy<IServiceProvider>(
                () => EffectBase.CreateDefaultServiceProvider(),
                LazyThreadSafetyMode.None);

            this.name = name;
            this.image = EffectImageCache.GetTypeAssociatedBitmap(this.GetType(), image);
            this.submenuName = SubmenuNames.AutoLocalize(submenuName);
            this.options = options.ToFrozen();

            // Flags and schedule are translated from the classic options into their bitmap effect
            // equivalents.
            this.bitmapRenderInfo = new ReadOnlyBitmapEffectRenderInfo
            {
                Flags = EffectFlagsExtensions.GetBitmapEffectRenderingFlags(this.options.Flags),
                Schedule = EffectRenderingScheduleExtensions.GetV5Schedule(this.options.RenderingSchedule),
                OutputPixelFormat = PixelFormats.Bgra32,
            };

            // Stays in place until Initialize assigns an environment through the setter, which
            // frees this one.
            this.environment = EffectEnvironmentParameters.DefaultParameters;
        }

        protected sealed override void Dispose(bool disposing)
        {
            // On explicit disposal an exception from OnDispose is rethrown and base.Dispose is
            // skipped. During finalization it is swallowed and base.Dispose still runs.
            try
            {
                this.OnDispose(disposing);
            }
            catch (Exception)
            {
                if (disposing)
                {
                    throw;
                }
            }

            base.Dispose(disposing);
        }

        protected virtual void OnDispose(bool disposing)
        {
            // The default provider is disposed only if it was created and only when disposing;
            // finalization just drops the reference.
            if (disposing && this.lazyDefaultServiceProvider != null && this.lazyDefaultServiceProvider.IsValueCreated)
            {
                if (this.lazyDefaultServiceProvider.Value is IDisposable d)
                {
                    d.Dispose();
                }
            }
            this.lazyDefaultServiceProvider = null;

            // The supplied provider is released, not disposed.
            this.services = null;

            DisposableUtil.Free(ref this.image, disposing);
            DisposableUtil.Free(ref this.environment, disposing);
        }

        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        void IEffect.Initialize(
            IServiceProvider services,
            IEffectEnvironment2 environment)
        {
            // A second call throws before any state changes.
            if (this.isInitialized)
            {
                throw new AlreadyInitializedException();
            }

            // Set before the remaining steps, so a failure in them still leaves the effect marked
            // initialized and any retry throws.
            this.isInitialized = true;

            this.Services = services;
            // The setter takes its own reference on a clone of the caller's environment and then
            // raises OnEnvironmentChanged.
            this.Environment = environment.Clone();

            // Runs last, once services and environment are in place.
            this.OnInitialized();
        }

        IServiceProvider IEffect.Services => this.Services;

        private protected IServiceProvider Services
        {
            // Reading this before a provider is set builds and returns the default provider.
            get => this.services ?? this.lazyDefaultServiceProvider!.Value;

            set
            {
                // A provider can be set only once; a second assignment throws, even with the same
                // value.
                if (this.services != null)
                {
                    throw new AlreadyInitializedException("The service provider has already been set");
                }

                this.services = value;
            }
        }

        IEffectEnvironment IEffect.Environment => this.environment!;

        private protected IEffectEnvironment Environment
        {
            get => this.environment!;

            [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
            set
            {
                // The new reference is taken before the old one is freed, so assigning the current
                // environment again does not release it first.
                IEffectEnvironment newValue = value.CreateRef();
                DisposableUtil.Free(ref this.environment);
                this.environment = newValue;
                this.OnEnvironmentChanged();
            }
        }

        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected virtual void OnEnvironmentChanged()
        {
        }

        private protected abstract void OnInitialized();

        /// <summary>
        /// The settings service is looked up on every read; the cast throws InvalidCastException if
        /// the setting has another type.
        /// </summary>
        private protected IScalarAppSetting<int> DefaultQualityLevel =>
            (IScalarAppSetting<int>)this.Services.GetRequiredService<ISettingsService>().GetSetting("Effects/DefaultQualityLevel");

        private protected IScalarAppSetting<int> DefaultQualityLevelGpu =>
            (IScalarAppSetting<int>)this.Services.GetRequiredService<ISettingsService>().GetSetting("Effects/DefaultQualityLevelGpu");

        private protected ISetting<GpuChoice> RenderingGpuChoice =>
            (ISetting<GpuChoice>)this.Services.GetRequiredService<ISettingsService>().GetSetting("Graphics/RenderingGpuChoice");

        public EffectCategory Category
        {
            get
            {
                // Runs under Sync, so concurrent readers compute the category once. Attributes
                // inherited from base classes count because inherit is true.
                lock (this.Sync)
                {
                    if (!this.cachedCategory.HasValue)
                    {
                        EffectCategoryAttribute[] effectCategoryAttrs =
                            (EffectCategoryAttribute[])this.GetType().GetCustomAttributes(typeof(EffectCategoryAttribute), true);

                        // The first attribute found wins; without one the effect is filed under
                        // Effect.
                        if (effectCategoryAttrs != null && effectCategoryAttrs.Length >= 1 && effectCategoryAttrs[0] != null)
                        {
                            this.cachedCategory = effectCategoryAttrs[0].Category;
                        }
                        else
                        {
                            this.cachedCategory = EffectCategory.Effect;
                        }
                    }

                    return this.cachedCategory.Value;
                }
            }
        }

        public EffectOptions Options => this.options;

        IEffectOptions IEffect.Options => this.options;

        internal IReadOnlyBitmapEffectRenderInfo RenderInfo => this.bitmapRenderInfo;

        public string? SubMenuName => this.submenuName;

        public string Name => this.name;

        internal virtual bool IsBuiltInEffect => false;

        IEffectInfo2 IEffect.EffectInfo
        {
            get
            {
                // GetEffectInfo may run on several threads outside the lock, but only the first
                // thread inside stores a reference.
                if (this.effectInfo == null)
                {
                    EffectInfo effectInfo = this.GetEffectInfo();
                    lock (this.Sync)
                    {
                        if (this.effectInfo == null)
                        {
                            // Takes this instance's own reference, leaving the map's reference
                            // intact.
                            this.effectInfo = effectInfo.CreateRef();
                        }
                    }
                }

                return this.effectInfo;
            }
        }

        private EffectInfo GetEffectInfo()
        {
            // Reuses the info already built for this concrete type.
            if (effectInfoMap.TryGetValue(this.GetType(), out EffectInfo? effectInfo))
            {
                return effectInfo;
            }

            effectInfo = this.CreateEffectInfo();

            // If another thread inserted first, this build is disposed and the retry finds the
            // winner in the map.
            if (effectInfoMap.TryAdd(this.GetType(), effectInfo))
            {
                return effectInfo;
            }
            else
            {
                effectInfo.Dispose();
                return this.GetEffectInfo();
            }
        }

        private EffectInfo CreateEffectInfo()
        {
            IPluginSupportInfo? pluginSupportInfo;
            try
            {
                // Failures while reading plugin support info are tolerated unless critical; the
                // info is then built with null.
                pluginSupportInfo = PluginSupportInfo.GetPluginSupportInfo(this.GetType());
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }

                pluginSupportInfo = null;
            }

            // Reads Category, the image and other members of this instance, so the shared info
            // reflects whichever instance of the type built it.
            return new EffectInfo(
                this.GetType(),
                this.Category,
                this.SubMenuName,
                this.image,
                this.Name,
                this.Options,
                pluginSupportInfo,
                EffectGeneration.Classic,
                this.IsBuiltInEffect);
        }

        bool IEffect.IsRendererAvailable(Type interfaceType)
        {
            return this.OnIsRendererAvailable(interfaceType);
        }

        IEffectRenderer IEffect.CreateRenderer(Type interfaceType)
        {
            // Uses the same hook as IsRendererAvailable and throws InterfaceNotSupportedException
            // instead of calling OnCreateRenderer for an unsupported interface.
            if (!this.OnIsRendererAvailable(interfaceType))
            {
                throw new InterfaceNotSupportedException(interfaceType);
            }

            return this.OnCreateRenderer(interfaceType);
        }

        private protected abstract bool OnIsRendererAvailable(Type interfaceType);

        private protected abstract IEffectRenderer OnCreateRenderer(Type interfaceType);

        IEffectConfigForm IEffect.CreateConfigForm()
        {
            // Only effects with the Configurable flag can build a config form.
            if (!this.Options.Flags.HasFlag(EffectFlags.Configurable))
            {
                throw new InvalidOperationException("This effect is not configurable");
            }

            EffectConfigDialog dialog = this.OnCreateConfigDialog();
            // A dialog whose Opacity is zero or below is refused with InvalidOperationException
            // before wrapping.
            if (dialog.Opacity <= 0)
            {
                throw new InvalidOperationException();
            }

            return new EffectConfigFormWrapper(dialog);
        }

        private protected abstract EffectConfigDialog OnCreateConfigDialog();
    }
}
