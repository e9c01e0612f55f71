/*
 * Base class for effects: a host constructs the effect, calls IEffect.Initialize with a service
 * provider and environment, hands it a configuration token through SetToken, then asks it for a
 * config form or a renderer. Construction resolves the image through EffectImageCache, localizes
 * the submenu name, freezes the options and creates the first cancellation source. Services and
 * Environment throw until Initialize has run, and Services builds its EffectServiceProvider on
 * first use from the base provider and the document's color context. Effect info is built once per
 * concrete type in a static concurrent map, and each instance keeps its own ref to it. Dispose
 * runs OnDispose, which releases the refs and copies the instance owns.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.Threading.Tasks;
using PaintDotNet.Rendering;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;

namespace PaintDotNet.Effects
{
    public abstract class EffectBase
        : RefTrackedObject,
          IEffect
    {
        /// <summary>
        /// Built on first read of Value without thread-safety (LazyThreadSafetyMode.None);
        /// OnDispose disposes the value only if it was created.
        /// </summary>
        private Lazy<IServiceProvider>? lazyDefaultServiceProvider;
        /// <summary>
        /// Either servicesBaseRef, when the provider handed to Initialize supplies a ref, or that
        /// provider itself; only the ref is freed on dispose.
        /// </summary>
        private IServiceProvider? servicesBase;
        private IServiceProviderRef? servicesBaseRef;
        private EffectServiceProvider? services;
        private EffectCategory? category;
        private string name;
        private PaintDotNet.Imaging.IBitmapSource? image;
        private string submenuName;
        private IEffectOptions options;
        private IEffectInfo2? effectInfo;
        /// <summary>
        /// Replaced on every SetToken, so CancelRendering only cancels tokens taken from the
        /// current source.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private IEffectEnvironment2? environment;
        private EffectConfigToken? token;
        /// <summary>
        /// Set even when a null token is passed, so derived types can tell whether SetToken ran at
        /// all, apart from whether a token exists.
        /// </summary>
        private bool setTokenCalled;

        private protected abstract bool OnIsRendererAvailable(Type interfaceType);

        private protected abstract IEffectRenderer OnCreateRenderer(Type interfaceType);

        /// <summary>
        /// Shared by all instances and keyed by the concrete effect type, so effect info is built
        /// once per type rather than once per instance.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, EffectInfo> effectInfoMap =
            ConcurrentDictionaryUtil.Create<Type, EffectInfo>(Collections.ConcurrencyLevel.High);

        private static Func<IServiceProvider>? defaultServiceProviderFactory;

        /// <summary>
        /// May be set only once per process; a second call throws even if it passes the same
        /// factory.
        /// </summary>
        internal static void SetDefaultServiceProviderFactory(Func<IServiceProvider> valueFactory)
        {
            if (defaultServiceProviderFactory is not null)
            {
                throw new AlreadyInitializedException();
            }

            defaultServiceProviderFactory = valueFactory;
        }

        internal static IServiceProvider CreateDefaultServiceProvider()
        {
            // Falls back to NullEffectServiceProvider when no factory was set or the factory
            // returns null.
            return defaultServiceProviderFactory?.Invoke() ?? new NullEffectServiceProvider();
        }

        #region Construction

        private protected EffectBase(string name, PaintDotNet.Imaging.IBitmapSource image, string submenuName, EffectOptionsBase options)
            : this(name, (object?)image, submenuName, options)
        {
        }

        private protected EffectBase(string name, Image? image, string submenuName, EffectOptionsBase options)
            : this(name, (object?)image, submenuName, options)
        {
        }
        private protected EffectBase(string name, string submenuName, EffectOptionsBase options)
            : this(name, (object?)null, submenuName, options)
        {
        }

        /// <summary>
        /// Every constructor funnels here with the image typed as object, so both IBitmapSource and
        /// System.Drawing images go through EffectImageCache, which keys the result by the effect
        /// type.
        /// </summary>
        private EffectBase(string name, object? image, string submenuName, EffectOptionsBase options)
        {
            this.lazyDefaultServiceProvider = new Lazy<IServiceProvider>(() => CreateDefaultServiceProvider(), LazyThreadSafetyMode.None);
            this.name = name;
            this.image = EffectImageCache.GetTypeAssociatedBitmap(this.GetType(), image);
            this.submenuName = SubmenuNames.AutoLocalize(submenuName);
            this.options = options.ToFrozen();
            this.cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// When disposing is true, an exception from OnDispose propagates and base.Dispose is
        /// skipped; on the finalizer path (false) it is swallowed so base.Dispose still runs.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            try
            {
                this.OnDispose(disposing);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception)
            {
                if (disposing)
                {
                    throw;
                }
            }
#pragma warning restore CA1031 // Do not catch general exception types

            base.Dispose(disposing);
        }

        protected virtual void OnDispose(bool disposing)
        {
            // The default provider is disposed only on explicit disposal, and only if the Lazy
            // ever created it.
            if (disposing && this.lazyDefaultServiceProvider is not null && this.lazyDefaultServiceProvider.IsValueCreated)
            {
                (this.lazyDefaultServiceProvider.Value as IDisposable)?.Dispose();
            }

            this.lazyDefaultServiceProvider = null;
            this.servicesBase = null;
            DisposableUtil.Free(ref this.servicesBaseRef, disposing);
            DisposableUtil.Free(ref this.services, disposing);
            DisposableUtil.Free(ref this.image, disposing);
            DisposableUtil.Free(ref this.environment, disposing);
        }

        private protected virtual bool IsBuiltInEffect => false;

        /// <summary>
        /// Reading this before IEffect.Initialize throws NotInitializedException; the first read
        /// also touches Environment through CreateServiceProvider, which Initialize has set by
        /// then.
        /// </summary>
        protected IServiceProvider Services
        {
            get
            {
                return this.services ??
                    (this.services = this.CreateServiceProvider(this.servicesBase ?? throw new NotInitializedException("Effect has not been initialized")));
            }
        }

        private protected virtual EffectServiceProvider CreateServiceProvider(IServiceProvider servicesBase)
        {
            return new EffectServiceProvider(servicesBase, Environment.Document.ColorContext);
        }

        IServiceProvider IEffect.Services => this.Services;

        protected bool IsCancelRequested => this.cancellationTokenSource.IsCancellationRequested;

        protected CancellationToken CancellationToken => this.cancellationTokenSource.Token;

        protected EffectConfigToken Token => this.token ?? throw new InvalidOperationException("The token is null. An effect must be configurable to have a token.");

        private protected IEffectOptions Options => this.options;

        IEffectOptions IEffect.Options => this.Options;

        private protected IEffectEnvironment2 Environment => this.environment ?? throw new NotInitializedException("The environment has not been set");

        IEffectEnvironment IEffect.Environment => this.Environment;

        /// <summary>
        /// Cast assumes the setting stored under this key holds an int.
        /// </summary>
        private protected IScalarAppSetting<int> DefaultQualityLevel => (IScalarAppSetting<int>)this.Services.GetRequiredService<ISettingsService>().GetSetting("Effects/DefaultQualityLevel");

        private EffectCategory Category
        {
            get
            {
                // Resolved once under the lock; inherited attributes are included, the first one
                // found wins, and a type with none defaults to EffectCategory.Effect.
                lock (this.Sync)
                {
                    if (!this.category.HasValue)
                    {
                        EffectCategoryAttribute[] attributes = (EffectCategoryAttribute[])this.GetType().GetCustomAttributes(typeof(EffectCategoryAttribute), true);

                        if (attributes is not null && attributes.Length >= 1 && attributes[0] is not null)
                        {
                            this.category = attributes[0].Category;
                        }
                        else
                        {
                            this.category = EffectCategory.Effect;
                        }
                    }

                    return this.category.Value;
                }
            }
        }

        private protected IEffectInfo2 EffectInfo
        {
            get
            {
                // The info is fetched outside the lock and published inside it; if two threads
                // race, only the first stores a ref, and the other's value came from the shared
                // map without a ref, so nothing is left unreleased.
                if (this.effectInfo is null)
                {
                    if (this.effectInfo is null)
                    {
                        var effectInfo = this.GetEffectInfo();

                        lock (this.Sync)
                        {
                            if (this.effectInfo is null)
                            {
                                this.effectInfo = effectInfo.CreateRef();
                            }
                        }
                    }
                }

                return this.effectInfo;
            }
        }

        IEffectInfo2 IEffect.EffectInfo => this.EffectInfo;

        private EffectInfo GetEffectInfo()
        {
            // If TryAdd loses a race with another thread, the freshly built info is disposed and
            // the lookup repeats, which then returns the winner's instance.
            if (effectInfoMap.TryGetValue(this.GetType(), out EffectInfo? result))
            {
                return result;
            }

            result = this.CreateEffectInfo();

            if (effectInfoMap.TryAdd(this.GetType(), result))
            {
                return result;
            }

            result.Dispose();

            return this.GetEffectInfo();
        }

        private EffectInfo CreateEffectInfo()
        {
            IPluginSupportInfo? pluginSupportInfo;

            try
            {
                // Any non-critical failure here leaves pluginSupportInfo null, so effect info can
                // still be built.
                pluginSupportInfo = PluginSupportInfo.GetPluginSupportInfo(this.GetType());
            }
#pragma warning disable CA1031 // Do not catch general exception types

            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }

                pluginSupportInfo = null;
            }
#pragma warning restore CA1031 // Do not catch general exception types

            // A null name falls back to the type's simple name, e.g. "BlurEffect" for a class of
            // that name.
            return new EffectInfo(
                this.GetType(),
                this.Category,
                this.submenuName,
                this.image,
                this.name ?? this.GetType().Name,
                this.options,
                pluginSupportInfo,
                EffectGeneration.Modern,
                this.IsBuiltInEffect);
        }

        #endregion

        void IEffect.Initialize(
            IServiceProvider services,
            IEffectEnvironment2 environment)
        {
            Validate.Begin()
                .IsNotNull(services, nameof(services))
                .IsNotNull(environment, nameof(environment))
                .Check();

            // A second Initialize throws, because servicesBase is only ever set here.
            if (this.servicesBase is not null)
            {
                throw new AlreadyInitializedException();
            }

            // When the provider supports refs, the effect holds its own ref so the provider stays
            // alive for the effect's lifetime; if TryCreateRef yields null, the provider is used
            // directly without a ref.
            if (services is IObjectRef objectRef)
            {
                this.servicesBaseRef = objectRef.TryCreateRef<IServiceProviderRef>();
                this.servicesBase = this.servicesBaseRef ?? services;
            }
            else
            {
                this.servicesBase = services;
                this.servicesBaseRef = null;
            }

            // The effect keeps its own clone of the environment and frees it in OnDispose.
            this.environment = environment.Clone();
        }

        private protected bool SetTokenCalled => this.setTokenCalled;

        internal void SetToken(EffectConfigToken? newToken)
        {
            // Configurable effects must get a non-null token; non-configurable ones may pass null.
            if (this.options.IsConfigurable)
            {
                Validate.IsNotNull(newToken, nameof(newToken));
            }

            this.setTokenCalled = true;

            // The stored token is a clone, while OnSetTokenImpl receives the caller's original
            // instance.
            EffectConfigToken? newTokenClone = (newToken is not null) ? newToken.CloneT() : null;

            this.token = newTokenClone;

            this.cancellationTokenSource = new CancellationTokenSource();

            this.OnSetTokenImpl(newToken);
        }

        private protected virtual void OnSetTokenImpl(EffectConfigToken? newToken)
        {
        }

        #region IEffect Members

        internal void CancelRendering()
        {
            this.cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Checks, in order, that the effect is configurable, that the form derives from
        /// EffectConfigForm and that its opacity is above zero; the result is wrapped before it is
        /// returned.
        /// </summary>
        IEffectConfigForm IEffect.CreateConfigForm()
        {
            if (!this.Options.IsConfigurable)
            {
                throw new InvalidOperationException("This effect is not configurable");
            }

            IEffectConfigForm effectConfigForm = this.OnCreateConfigForm();

            if (effectConfigForm is not EffectConfigForm)
            {
                throw new InvalidOperationException("The config form must derive from EffectConfigForm");
            }

            if (effectConfigForm.Opacity <= 0)
            {
                throw new InvalidOperationException();
            }

            return new EffectConfigFormWrapper(effectConfigForm);
        }

        /// <summary>
        /// The default always throws: NotImplementedException when the options say configurable,
        /// otherwise InvalidOperationException.
        /// </summary>
        protected virtual IEffectConfigForm OnCreateConfigForm()
        {
            if (this.Options.IsConfigurable)
            {
                throw new NotImplementedException("If EffectOptions.Flags has the EffectFlags.Configurable flag, then CreateConfigForm() must be implemented");
            }
            else
            {
                throw new InvalidOperationException("This effect is not configurable");
            }
        }

        bool IEffect.IsRendererAvailable(Type interfaceType)
        {
            return this.OnIsRendererAvailable(interfaceType);
        }

        IEffectRenderer IEffect.CreateRenderer(Type interfaceType)
        {
            // Checking availability first means an unsupported interface throws
            // InterfaceNotSupportedException and never reaches OnCreateRenderer.
            if (!this.OnIsRendererAvailable(interfaceType))
            {
                throw new InterfaceNotSupportedException(interfaceType);
            }

            return this.OnCreateRenderer(interfaceType);
        }

        #endregion
    }
}
