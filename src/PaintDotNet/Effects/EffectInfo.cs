using System;
using System.Drawing;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// What the effect lists know of one effect type, made once per type by EffectBase or
    /// ClassicEffectBase from an instance: its name, category, submenu, image, options and support
    /// info. Two infos are equal when they describe the same type. It makes new instances of that
    /// type: initialized ones for the modern effect host, bare ones for the classic lists.
    /// </summary>
    internal sealed class EffectInfo
        : RefTrackedObject,
          IEffectInfo2,
          IEquatable<IPluginInfo>,
          IEquatable<IEffectInfo2>,
          IInternalImpl
    {
        private readonly Type type;
        private readonly EffectCategory category;
        private readonly string? submenuName;
        private IBitmapSource? image;
        private Image? imageAsImage;
        private readonly string name;
        private readonly IEffectOptions options;
        private readonly IPluginSupportInfo? pluginSupportInfo;
        private readonly EffectGeneration generation;
        private readonly bool isBuiltIn;

        public EffectInfo(
            Type type,
            EffectCategory category,
            string? submenuName,
            IBitmapSource? image,
            string name,
            IEffectOptions options,
            IPluginSupportInfo? pluginSupportInfo,
            EffectGeneration generation,
            bool isBuiltIn)
        {
            ArgumentNullException.ThrowIfNull(type);
            ArgumentNullException.ThrowIfNull(name);
            ArgumentNullException.ThrowIfNull(options);

            this.type = type;
            this.category = category;
            this.submenuName = submenuName;
            // The info keeps its own reference, so the effect that made it may be disposed.
            this.image = image?.CreateRef<IBitmapSource>();
            this.name = name;
            this.options = options;
            this.pluginSupportInfo = pluginSupportInfo;
            this.generation = generation;
            this.isBuiltIn = isBuiltIn;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.imageAsImage?.Dispose();
            }

            this.imageAsImage = null;
            DisposableUtil.Free(ref this.image, disposing);
            base.Dispose(disposing);
        }

        public PluginType PluginType => PluginType.Effect;

        public Type Type => this.type;

        public string AssemblyLocation => this.type.Assembly.Location;

        public EffectCategory Category => this.category;

        public string SubmenuName => this.submenuName!;

        public string Name => this.name;

        public IEffectOptions Options => this.options;

        public IPluginSupportInfo SupportInfo => this.pluginSupportInfo!;

        public EffectGeneration Generation => this.generation;

        public bool IsBuiltIn => this.isBuiltIn;

        /// <summary>
        /// A new reference that the caller disposes, or null for an effect without an image.
        /// </summary>
        public IBitmapSource GetImage()
        {
            return this.image?.CreateRef<IBitmapSource>()!;
        }

        /// <summary>
        /// The image as a GDI+ image, converted once and kept by this info: the caller must neither
        /// change nor dispose it.
        /// </summary>
        public Image GetImageAsImageNoCopy()
        {
            lock (this.Sync)
            {
                if (this.imageAsImage is null && this.image is not null)
                {
                    this.imageAsImage = this.image.ToGdipBitmap();
                }

                return this.imageAsImage!;
            }
        }

        /// <summary>
        /// A new instance of the effect type, initialized with the services and a copy of the
        /// environment.
        /// </summary>
        public IEffect CreateInstance(IServiceProvider services, IEffectEnvironment environment)
        {
            ArgumentNullException.ThrowIfNull(services);
            ArgumentNullException.ThrowIfNull(environment);

            if (environment is not IEffectEnvironment2 environment2)
            {
                throw new ArgumentException($"The environment must be an {nameof(IEffectEnvironment2)}", nameof(environment));
            }

            IEffect effect = (IEffect)Activator.CreateInstance(this.type)!;
            try
            {
                effect.Initialize(services, environment2);
            }
            catch
            {
                effect.Dispose();
                throw;
            }

            return effect;
        }

        /// <summary>
        /// A new, uninitialized instance for the classic effect lists; only first-generation
        /// effects (those derived from Effect) have one.
        /// </summary>
        public Effect CreateInstanceLegacy()
        {
            if (!typeof(Effect).IsAssignableFrom(this.type))
            {
                throw new InvalidOperationException($"{this.type.FullName} is not derived from {nameof(Effect)}");
            }

            return (Effect)Activator.CreateInstance(this.type)!;
        }

        public bool Equals(IEffectInfo2? other)
        {
            return other is not null && other.Type == this.type;
        }

        bool IEquatable<IPluginInfo>.Equals(IPluginInfo? other)
        {
            return other is IEffectInfo2 otherInfo && Equals(otherInfo);
        }

        public override bool Equals(object? obj)
        {
            return obj is IEffectInfo2 other && Equals(other);
        }

        public override int GetHashCode()
        {
            return this.type.GetHashCode();
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
