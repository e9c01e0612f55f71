using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects
{
    internal sealed partial class PropertyBasedEffectHandler<TEffect, TDialog>
    {
        /// <summary>
        /// Makes the effect's dialog: its properties, the controls it describes for them, and the
        /// window properties (titled with the effect's name unless the effect says otherwise).
        /// </summary>
        public IEffectConfigForm RelayCreateConfigForm()
        {
            PropertyCollection props = this.host.CreatePropertyCollection();
            ControlInfo configUI = this.host.CreateConfigUI(props);

            PropertyCollection windowProps = TDialog.CreateWindowProperties();
            if (windowProps["WindowTitle"] is StringProperty title && title.Value.Length == 0)
            {
                title.Value = this.host.Name;
            }

            this.host.OnCustomizeConfigUIWindowProperties(windowProps);
            return TDialog.Create(props, configUI, windowProps);
        }
    }
}
