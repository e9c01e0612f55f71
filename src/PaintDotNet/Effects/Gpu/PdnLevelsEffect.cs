/*
 * Implements a GPU Levels adjustment that applies per-channel black point, white point and gamma
 * settings to an image. Props exposes one image input and six properties: five RGB colours plus an
 * alpha mode. Impl puts a single table-transfer node into the transform graph, once, in
 * OnInitialize. On every render preparation it turns the colour settings into a 256-entry lookup
 * table through LevelsParameters and loads its red, green and blue columns into that node, so
 * OnInitialize must run before OnPrepareForRender.
 */
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Resources;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu;

public sealed class PdnLevelsEffect
    : CustomEffect<PdnLevelsEffect.Props>
{
    public PdnLevelsEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props : CustomEffectProperties
    {
        /// <summary>
        /// Each spec carries its property's default, and these black, white and unit-gamma defaults
        /// match the values OnInitialize assigns explicitly.
        /// </summary>
        private static readonly EffectPropertyValueSpec inputBlackPointSpec = new((ColorRgb96Float)LinearColors.Black, default, default);
        private static readonly EffectPropertyValueSpec inputWhitePointSpec = new((ColorRgb96Float)LinearColors.White, default, default);
        private static readonly EffectPropertyValueSpec gammaSpec = new(new ColorRgb96Float(1, 1, 1), default, default);
        private static readonly EffectPropertyValueSpec outputBlackPointSpec = new((ColorRgb96Float)LinearColors.Black, default, default);
        private static readonly EffectPropertyValueSpec outputWhitePointSpec = new((ColorRgb96Float)LinearColors.White, default, default);

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return PdnResources.GetString("LevelsEffect.Name");
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Photo;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetDescription()
        {
            return "Moves and/or stretches the brightness and contrast levels of an image based on black point, mid-point, and white point specifications.";
        }

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// The numeric arguments are property indices: 0 to 4 for the colours and 5 for AlphaMode,
        /// so each accessor must keep its own distinct index.
        /// </summary>
        public EffectPropertyAccessor<ColorRgb96Float> InputBlackPoint => CreateColorRgb96FloatAsVector3FloatPropertyAccessor(0, inputBlackPointSpec);

        public EffectPropertyAccessor<ColorRgb96Float> InputWhitePoint => CreateColorRgb96FloatAsVector3FloatPropertyAccessor(1, inputWhitePointSpec);

        public EffectPropertyAccessor<ColorRgb96Float> Gamma => CreateColorRgb96FloatAsVector3FloatPropertyAccessor(2, gammaSpec);

        public EffectPropertyAccessor<ColorRgb96Float> OutputBlackPoint => CreateColorRgb96FloatAsVector3FloatPropertyAccessor(3, outputBlackPointSpec);

        public EffectPropertyAccessor<ColorRgb96Float> OutputWhitePoint => CreateColorRgb96FloatAsVector3FloatPropertyAccessor(4, outputWhitePointSpec);

        /// <summary>
        /// AlphaMode is created without a spec; its starting value, Premultiplied, is set in
        /// OnInitialize.
        /// </summary>
        public EffectPropertyAccessor<PdnLevelsAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnLevelsAlphaMode>(5);
    }

    private sealed class Impl : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Stays null until OnInitialize adds the node, which is why OnPrepareForRender
        /// dereferences it with the null-forgiving operator.
        /// </summary>
        private EffectTransform<TableTransferEffect2>? tableTransfer;

        public Impl()
            : base()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref tableTransfer, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Initialize properties on the Props class
            Properties.InputBlackPoint.SetValue((ColorRgb96Float)LinearColors.Black);
            Properties.InputWhitePoint.SetValue((ColorRgb96Float)LinearColors.White);
            Properties.Gamma.SetValue(new ColorRgb96Float(1, 1, 1));
            Properties.OutputBlackPoint.SetValue((ColorRgb96Float)LinearColors.Black);
            Properties.OutputWhitePoint.SetValue((ColorRgb96Float)LinearColors.White);
            Properties.AlphaMode.SetValue(PdnLevelsAlphaMode.Premultiplied);

            // Only initialize effects and transforms the first time, subsequent changes are handled in OnPrepareForRender
            tableTransfer = TransformGraph.AddNode(new TableTransferEffect2(EffectContext), disposeWhenDone: true);
            // With this as the graph's only node, the effect's input passes straight through the
            // table transfer to the output.
            TransformGraph.SetSingleTransformNode(tableTransfer);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // All six values are read again on every call, whatever changeType says, so any
            // property change rebuilds all the tables.
            ColorRgb96Float inputBlackPoint = Properties.InputBlackPoint.GetValue();
            ColorRgb96Float inputWhitePoint = Properties.InputWhitePoint.GetValue();
            ColorRgb96Float gamma = Properties.Gamma.GetValue();
            ColorRgb96Float outputBlackPoint = Properties.OutputBlackPoint.GetValue();
            ColorRgb96Float outputWhitePoint = Properties.OutputWhitePoint.GetValue();
            PdnLevelsAlphaMode alphaMode = Properties.AlphaMode.GetValue();
            // The cast converts by underlying numeric value, so members of PdnLevelsAlphaMode and
            // TableTransferAlphaMode2 must line up one-for-one.
            tableTransfer!.Effect.Properties.AlphaMode.SetValue((TableTransferAlphaMode2)alphaMode);

            // Update parameters and tables for render.
            LevelsParameters levelsParameters = new(inputBlackPoint, inputWhitePoint, gamma, outputBlackPoint, outputWhitePoint);

            // A single call yields 256 colours, and each colour holds the mapped red, green and
            // blue results for one table position.
            IReadOnlyList<ColorRgb96Float> lookup = levelsParameters.CreateLookupTable(256);

            // SelectRO projects one component out of every entry, turning the shared 256-colour
            // table into three 256-value channel tables.
            tableTransfer.Effect.Properties.RedTable.SetValue(lookup.SelectRO(rgb => rgb.R));
            tableTransfer.Effect.Properties.GreenTable.SetValue(lookup.SelectRO(rgb => rgb.G));
            tableTransfer.Effect.Properties.BlueTable.SetValue(lookup.SelectRO(rgb => rgb.B));

            // Alpha just goes straight through
            tableTransfer.Effect.Properties.AlphaDisable.SetValue(true);

            // The base call comes last, after the node's alpha mode and tables already hold the
            // current settings.
            base.OnPrepareForRender(changeType);
        }
    }
}
