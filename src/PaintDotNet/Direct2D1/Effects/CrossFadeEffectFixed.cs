/*
 * Wraps the built-in cross-fade effect in a custom effect whose transform graph routes outer input
 * 0 into the inner effect's slot 1 and outer input 1 into slot 0, swapping the two inputs' roles
 * relative to the built-in effect. Props copies display metadata from the built-in effect and
 * exposes the source weight. Impl builds a one-node graph in OnInitialize, then clamps the weight
 * and copies it onto the inner effect before each render.
 */
using System;
using System.Numerics;
using PaintDotNet.Direct2D1.Effects.Generated;
using PaintDotNet.Windows;
using PaintDotNet.Windows.TerraFX;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class CrossFadeEffectFixed : CustomEffect<CrossFadeEffectFixed.Props>
{
    #region Construction
    public CrossFadeEffectFixed(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public CrossFadeEffectFixed(
        IDeviceEffectFactory factory,
        IDeviceImage destination,
        IDeviceImage source,
        float sourceWeight = 0.5f)
        : this(factory)
    {
        Properties.Destination.Set(destination, takeReference: true);
        Properties.Source.Set(source, takeReference: true);
        Properties.SourceWeight.SetValue(in sourceWeight);
    }
    #endregion

    #region Props
    public sealed class Props : CustomEffectProperties
    {
        /// <summary>
        /// Read once, when Props' static fields initialize, so each metadata getter below returns
        /// these cached strings.
        /// </summary>
        private static readonly (string DisplayName, string Author, string Category, string Description) metadata = GetMetadata();
        /// <summary>
        /// Spec passed to the SourceWeight accessor: default 0.5 and bounds 0 and 1.
        /// </summary>
        private static readonly EffectPropertyValueSpec sourceWeightSpec = new(0.5f, 0f, 1f);

        private static (string DisplayName, string Author, string Category, string Description) GetMetadata()
        {
            using var ticket = Direct2DFactory.Use();
            // Reading strings from the built-in effect's registration keeps the name, author,
            // category and description identical to it.
            using var properties = ticket.Ref.GetEffectProperties(DeviceEffectIDs.CrossFade);

            return (
                DisplayName: properties.GetValueString(DeviceEffectProperty.DisplayName),
                Author:      properties.GetValueString(DeviceEffectProperty.Author),
                Category:    properties.GetValueString(DeviceEffectProperty.Category),
                Description: properties.GetValueString(DeviceEffectProperty.Description));
        }

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => metadata.DisplayName;
        protected internal override string GetAuthor() => metadata.Author;
        protected internal override string GetCategory() => metadata.Category;
        protected internal override string GetDescription() => metadata.Description;

        public EffectInputAccessor Destination => CreateInputAccessor(0);
        public EffectInputAccessor Source => CreateInputAccessor(1);
        public EffectPropertyAccessor<float> SourceWeight => CreateFloatPropertyAccessor((int)CrossFadeProperty.SourceWeight, sourceWeightSpec);
    }
    #endregion

    #region Impl
    private sealed class Impl : CustomEffectImpl<Props>
    {
        private IDeviceEffect? crossFadeEffect;
        private ITransformNode? crossFadeTransform;

        public Impl()
        {
        }

        protected override void OnInitialize()
        {
            // Resets the weight to 0.5 each time an implementation is initialized.
            Properties.SourceWeight.SetValue(0.5f);

            crossFadeEffect = EffectContext.CreateEffect(DeviceEffectIDs.CrossFade);
            crossFadeTransform = EffectContext.CreateTransformNodeFromEffect(crossFadeEffect);

            TransformGraph.AddNode(crossFadeTransform);

            // Swap the inputs to the crossfade.
            // [this] port0 => [crossFadeTransform] port1
            TransformGraph.ConnectToEffectInput(0, crossFadeTransform, 1);

            // [this] port1 => [crossFadeTransform] port0
            TransformGraph.ConnectToEffectInput(1, crossFadeTransform, 0);

            // The inner node's output is the whole effect's output.
            TransformGraph.SetOutputNode(crossFadeTransform);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Clamping turns a stored 1.7 into 1 and -0.2 into 0 before the value reaches the
            // inner effect.
            float sourceWeight = Math.Clamp(Properties.SourceWeight.GetValue(), 0f, 1f);
            // crossFadeEffect is only assigned in OnInitialize, so this call relies on
            // initialization having already run.
            crossFadeEffect!.SetValue(CrossFadeProperty.SourceWeight, sourceWeight);

            base.OnPrepareForRender(changeType);
        }
    }
    #endregion
}
