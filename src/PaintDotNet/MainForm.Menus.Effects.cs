using PaintDotNet.AppModel;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.Settings.App;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    private EffectsService? effectsService;

    /// <summary>
    /// The Adjustments and Effects menus: one item for each effect of the effects service, by its
    /// category (Adjustment or Effect; DoNotDisplay is on no menu), under its submenu where it names
    /// one, in the order of their names.
    /// </summary>
    partial void AddEffectMenuItems(ToolStripItemCollection adjustmentsItems, ToolStripItemCollection effectsItems)
    {
        List<Type> effectTypes = [.. BuiltInEffects.GetEffectTypes()];
        AddPluginEffectTypes(effectTypes);
        this.effectsService = new EffectsService(effectTypes);
        ServiceProviderForPlugins.EffectsService = this.effectsService;

        foreach (IEffectInfo2 info in this.effectsService.EffectInfos.OrderBy(info => info.Name, StringComparer.CurrentCulture))
        {
            ToolStripItemCollection items;
            switch (info.Category)
            {
                case EffectCategory.Adjustment:
                    items = adjustmentsItems;
                    break;

                case EffectCategory.Effect:
                    items = effectsItems;
                    break;

                default:
                    continue;
            }

            if (!string.IsNullOrEmpty(info.SubmenuName))
            {
                ToolStripMenuItem? submenu = items.OfType<ToolStripMenuItem>().FirstOrDefault(item => item.Text == info.SubmenuName);
                if (submenu is null)
                {
                    submenu = new ToolStripMenuItem(info.SubmenuName);
                    items.Add(submenu);
                }

                items = submenu.DropDownItems;
            }

            IEffectInfo2 effectInfo = info;
            items.Add(new ToolStripMenuItem(info.Name, info.GetImageAsImageNoCopy(), (_, _) => RunEffect(effectInfo)));
        }
    }

    /// <summary>
    /// Rotate / Zoom is hidden from the effect menus by its category (DoNotDisplay) and acts on
    /// the active layer as a whole, so the Layers menu runs it.
    /// </summary>
    partial void AddLayerRotateZoomItem(ToolStripItemCollection items)
    {
        IEffectInfo2? info = this.effectsService?.EffectInfos.FirstOrDefault(info => info.Type == typeof(RotateZoomGpuEffect));
        if (info is not null)
        {
            items.Add(new ToolStripMenuItem(info.Name + "...", info.GetImageAsImageNoCopy(), (_, _) => RunEffect(info)));
        }
    }

    /// <summary>
    /// The effect types of the loaded plugins join the built-in ones here (the plugins' job).
    /// </summary>
    partial void AddPluginEffectTypes(List<Type> effectTypes);

    /// <summary>
    /// Runs the effect on the active layer of the active document, inside the selection: its
    /// environment from the document and the user's colours, its config dialog where it has one
    /// (cancelling it changes nothing), then the rendering and its history item.
    /// </summary>
    private void RunEffect(IEffectInfo2 info)
    {
        WithActiveDocument(dw =>
        {
            if (dw.ActiveLayer is not BitmapLayer)
            {
                return;
            }

            AppSettings.ToolsSection tools = AppSettings.Instance.Tools;
            using IEffectEnvironment2 environment = DocumentEffectEnvironment.Create(
                dw,
                tools.PrimaryColor.Value,
                tools.SecondaryColor.Value,
                tools.Brush.Size.Value);
            // A GPU effect's environment draws on a Direct2D device context.
            using IEffectEnvironment2? gpuEnvironment = typeof(GpuEffect).IsAssignableFrom(info.Type)
                ? GpuEffectDriver.CreateEnvironment(environment)
                : null;
            using IEffect effect = info.CreateInstance(new ServiceProviderForEffects(), gpuEnvironment ?? environment);
            EffectConfigToken? token = null;

            if (info.Options.IsConfigurable)
            {
                using IEffectConfigForm configForm = effect.CreateConfigForm();
                configForm.SetEffect(effect);

                if (configForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                token = configForm.Token;
            }
            else if (effect is IPropertyBasedEffectHost propertyBasedEffect)
            {
                // Its properties at their defaults.
                token = new PropertyBasedEffectConfigToken(propertyBasedEffect.CreatePropertyCollection());
            }

            dw.ApplyFunction(new ApplyEffectFunction(effect, token));
        });
    }
}
