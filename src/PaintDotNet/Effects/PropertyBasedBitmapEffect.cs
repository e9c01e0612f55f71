/*
 * Adapts a bitmap effect to property-based settings: subclasses supply a PropertyCollection and
 * may replace the generated controls or adjust window properties, while each constructor builds a
 * handler bound to this instance. The public Create methods and the sealed config-form override
 * pass their work to that handler. The explicit IPropertyBasedEffectHost members give the handler
 * the effect's name, image and protected hooks. The handler is assigned in every constructor, so
 * it is never null when a public method runs.
 */
using System.Collections.Generic;
using System.Drawing;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Provides an easy way for effect authors to expose all of their settings as a
    /// type-safe 'Config' object that is bound to generic UI controls.
    /// </summary>
    public abstract class PropertyBasedBitmapEffect
        : BitmapEffect<PropertyBasedEffectConfigToken>, IPropertyBasedEffectHost
    {
        /// <summary>
        /// Built with this instance as its host and readonly, so an effect keeps one handler for
        /// its whole lifetime.
        /// </summary>
        private readonly PropertyBasedEffectHandler<PropertyBasedBitmapEffect, PropertyBasedEffectConfigForm<PropertyBasedBitmapEffect>> handler;

        protected abstract PropertyCollection OnCreatePropertyCollection();

        protected PropertyBasedBitmapEffect(
            string name,
            IBitmapSource image,
            string submenuName,
            BitmapEffectOptions options)
            : base(name, image, submenuName, options)
        {
            this.handler = new(this);
        }

        protected PropertyBasedBitmapEffect(
            string name,
            Image image,
            string submenuName,
            BitmapEffectOptions options)
            : base(name, image, submenuName, options)
        {
            this.handler = new(this);
        }

        protected PropertyBasedBitmapEffect(
            string name,
            string submenuName,
            BitmapEffectOptions options)
            : base(name, submenuName, options)
        {
            this.handler = new(this);
        }

        string IPropertyBasedEffectHost.Name => this.EffectInfo.Name;

        /// <summary>
        /// Converts the effect's stored image to an Image, and the result may be null.
        /// </summary>
        Image? IPropertyBasedEffectHost.Image => EffectInfo2Extensions.GetImageAsImage(this.EffectInfo);

        public PropertyCollection CreatePropertyCollection()
        {
            return this.handler.RelayCreatePropertyCollection();
        }

        PropertyCollection IPropertyBasedEffectHost.OnCreatePropertyCollection()
        {
            return OnCreatePropertyCollection();
        }

        /// <summary>
        /// Sealed, so subclasses cannot swap the form and shape it only through the property and UI
        /// hooks.
        /// </summary>
        protected sealed override IEffectConfigForm OnCreateConfigForm()
        {
            return this.handler.RelayCreateConfigForm();
        }

        public ControlInfo CreateConfigUI(PropertyCollection props)
        {
            // Rejects null before the handler sees it, while the explicit host member below has no
            // such check.
            Validate.IsNotNull(props, nameof(props));
            return this.handler.RelayCreateConfigUI(props);
        }

        ControlInfo IPropertyBasedEffectHost.OnCreateConfigUI(PropertyCollection props)
        {
            return OnCreateConfigUI(props);
        }

        protected virtual ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            // Defaults to the UI generated from the properties alone, and an override can return a
            // different ControlInfo.
            return CreateDefaultConfigUI(props);
        }

        public static ControlInfo CreateDefaultConfigUI(IEnumerable<Property> props)
        {
            return ControlInfo.CreateDefaultConfigUI(props);
        }

        void IPropertyBasedEffectHost.OnCustomizeConfigUIWindowProperties(PropertyCollection props)
        {
            OnCustomizeConfigUIWindowProperties(props);
        }

        /// <summary>
        /// Empty by default, so window properties stay unchanged unless a subclass overrides this.
        /// </summary>
        protected virtual void OnCustomizeConfigUIWindowProperties(PropertyCollection props)
        {
        }
    }
}
