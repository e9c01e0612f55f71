using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Provides a easy way to create effects that are described by a <see cref="PropertyBasedEffectConfigToken"/>
    /// and are configurable with an <see cref="IndirectUI"/>-style config UI.
    /// </summary>
    /// <remarks>
    /// To create a config UI for a property-based effect, override <see cref="OnCreateConfigUI"/>.
    /// </remarks>
    public abstract class PropertyBasedGpuEffect
        : GpuEffect<PropertyBasedEffectConfigToken>,
          IPropertyBasedEffectHost
    {
        /// <summary>
        /// The handler carries the shared property-based logic; this class relays to it, keeping
        /// this base in step with the drawing and image variants.
        /// </summary>
        private readonly PropertyBasedEffectHandler<PropertyBasedGpuEffect, PropertyBasedEffectConfigForm<PropertyBasedGpuEffect>> handler;

        /// <inheritdoc cref="GpuEffect.GpuEffect(string, IBitmapSource, string, GpuEffectOptions)"/>
        protected PropertyBasedGpuEffect(
            string name,
            IBitmapSource image,
            string submenuName,
            GpuEffectOptions options)
            : base(name, image, submenuName, options)
        {
            // Created after the base constructor has returned, so base-class code that runs during
            // construction must not reach the handler while it is still null.
            this.handler = new PropertyBasedEffectHandler<PropertyBasedGpuEffect, PropertyBasedEffectConfigForm<PropertyBasedGpuEffect>>(this);
        }

        /// <inheritdoc cref="GpuEffect.GpuEffect(string, System.Drawing.Image, string, GpuEffectOptions)"/>
        protected PropertyBasedGpuEffect(
            string name,
            System.Drawing.Image image,
            string submenuName,
            GpuEffectOptions options)
            : base(name, image, submenuName, options)
        {
            // Every constructor has to set the handler, or every relay method fails with a null
            // reference.
            this.handler = new PropertyBasedEffectHandler<PropertyBasedGpuEffect, PropertyBasedEffectConfigForm<PropertyBasedGpuEffect>>(this);
        }

        /// <inheritdoc cref="GpuEffect.GpuEffect(string, string, GpuEffectOptions)"/>
        protected PropertyBasedGpuEffect(
            string name,
            string submenuName,
            GpuEffectOptions options)
            : base(name, submenuName, options)
        {
            // Same handler setup as the other constructors, with no image passed to the base.
            this.handler = new PropertyBasedEffectHandler<PropertyBasedGpuEffect, PropertyBasedEffectConfigForm<PropertyBasedGpuEffect>>(this);
        }

        /// <summary>
        /// Explicit interface members expose name and image to the handler only, not as public
        /// members of the effect.
        /// </summary>
        string IPropertyBasedEffectHost.Name => this.EffectInfo.Name;

        System.Drawing.Image IPropertyBasedEffectHost.Image
            => this.EffectInfo.GetImageAsImage();

        /// <inheritdoc/>
        public PropertyCollection CreatePropertyCollection()
        {
            // Goes through the handler rather than calling OnCreatePropertyCollection directly, so
            // the handler can wrap or post-process the collection.
            return this.handler.RelayCreatePropertyCollection();
        }

        /// <summary>
        /// Called when an instance of <see cref="PropertyCollection"/> is needed.
        /// </summary>
        /// <returns>A new instance of <see cref="PropertyCollection"/> to be used as the initial token, or whenever the effect is reset.</returns>
        PropertyCollection IPropertyBasedEffectHost.OnCreatePropertyCollection()
        {
            // Routes the handler's callback to the protected abstract method.
            return this.OnCreatePropertyCollection();
        }

        /// <summary>
        /// Called when an instance of <see cref="PropertyCollection"/> is needed.
        /// </summary>
        /// <returns>A new instance of <see cref="PropertyCollection"/> to be used as the initial token, or whenever the effect is reset.</returns>
        protected abstract PropertyCollection OnCreatePropertyCollection();

        /// <inheritdoc/>
        protected sealed override IEffectConfigForm OnCreateConfigForm()
        {
            // Sealed, so dialog customisation happens only through OnCreateConfigUI and
            // OnCustomizeConfigUIWindowProperties.
            return this.handler.RelayCreateConfigForm();
        }

        /// <inheritdoc/>
        public ControlInfo CreateConfigUI(
            PropertyCollection props)
        {
            // A null collection is rejected here before the handler is reached.
            props.IsNotNull();
            return this.handler.RelayCreateConfigUI(props);
        }

        ControlInfo IPropertyBasedEffectHost.OnCreateConfigUI(PropertyCollection props)
        {
            return this.OnCreateConfigUI(props);
        }

        /// <summary>
        /// Called when an instance of <see cref="ControlInfo"/> is needed for the given <see
        /// cref="PropertyBasedEffectConfigToken.Properties"/>.
        /// </summary>
        /// <param name="props">The <see cref="PropertyCollection"/> that the UI will be created for.</param>
        /// <returns>An instance of <see cref="ControlInfo"/> that represents the UI for the effect.</returns>
        protected virtual ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            // Without an override, one default control is produced per property.
            return CreateDefaultConfigUI(props);
        }

        /// <inheritdoc/>
        public static ControlInfo CreateDefaultConfigUI(
            IEnumerable<Property> props)
        {
            return ControlInfo.CreateDefaultConfigUI(props);
        }

        /// <inheritdoc/>
        void IPropertyBasedEffectHost.OnCustomizeConfigUIWindowProperties(
            PropertyCollection props)
        {
            // Relays the handler's callback to the overridable hook.
            this.OnCustomizeConfigUIWindowProperties(props);
        }

        /// <summary>
        /// Called when the effect's configuration window is about to be opened.
        /// This allows the effect an opportunity to configure window behavior.
        /// </summary>
        /// <param name="props">The <see cref="PropertyCollection"/> for this effect.</param>
        protected virtual void OnCustomizeConfigUIWindowProperties(PropertyCollection props)
        {
        }
    }
}
