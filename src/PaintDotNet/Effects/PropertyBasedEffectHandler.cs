/*
 * Relays property-collection and UI creation from the effect machinery to the host given at
 * construction. The UI is built from a clone of the incoming collection while event additions are
 * held off, and the resulting ControlInfo is cloned before return.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects
{
    internal sealed partial class PropertyBasedEffectHandler<TEffect, TDialog>
        where TEffect : class, IEffect<PropertyBasedEffectConfigToken>, IPropertyBasedEffectHost
        where TDialog : PdnBaseForm, IPropertyBasedEffectConfigForm<TDialog>
    {
        private readonly IPropertyBasedEffectHost host;

        public PropertyBasedEffectHandler(IPropertyBasedEffectHost host)
        {
            this.host = Validate.IsNotNull<IPropertyBasedEffectHost>(host, nameof(host));
        }

        public PropertyCollection RelayCreatePropertyCollection()
        {
            return this.host.OnCreatePropertyCollection();
        }

        public ControlInfo RelayCreateConfigUI(PropertyCollection props)
        {
            PropertyCollection props2 = props.Clone();
            // The moratorium ends when the using block exits, after the returned clone is taken.
            using (props2.BeginEventAddMoratorium())
            {
                ControlInfo configUI = this.host.OnCreateConfigUI(props2);
                return configUI.Clone();
            }
        }
    }
}
