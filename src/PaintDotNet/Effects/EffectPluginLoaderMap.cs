using PaintDotNet.AppModel;
using PaintDotNet.Effects.Compatibility;

namespace PaintDotNet.Effects;

/// <summary>
/// Chooses how each effect plugin's assembly is loaded: through the first compatibility shim that
/// claims it (each shim checks the assembly's file name, version and attributes), or else with the
/// default loader.
/// </summary>
internal sealed class EffectPluginLoaderMap
    : PluginLoaderMap
{
    public EffectPluginLoaderMap()
        : base(
            PluginType.Effect,
            new DefaultEffectPluginLoader(),
            [
                new AlphaMaskShim(),
                new BrushFactoryShim(),
                new ClusterClearEffectShim(),
                new CodeLabPluginRtfProperReadShim(),
                new ContentAwareFillShim(),
                new CustomBrushesMiniShim(),
                new DHShapeMaker_1_7_0_2_Shim(),
                new DHShapeMaker_1_7_0_4_Shim(),
                new EdHarveyEffectsArchivesDentsClassicShim(),
                new EdHarveyEffectsShim(),
                new EditableTextShim(),
                new GmicEffectShim(),
                new MarkupRendererShim(),
                new OptionBasedLibraryShim(),
                new PlanetoidShim(),
                new PSFilterPdnShim(),
                new PyrochildGradientMappingShim(),
                new SBCommonShim(),
                new SelectionInnerContourShim(),
                new SpacedTextShim(),
                new StickManShim(),
                new TortaraEffectsShim(),
                new TRsPasteFrameShim(),
                new WhichSymbolReduxShim(),
            ])
    {
    }
}
