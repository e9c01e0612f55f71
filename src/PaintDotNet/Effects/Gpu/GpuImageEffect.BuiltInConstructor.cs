using PaintDotNet.Resources;
using System;

namespace PaintDotNet.Effects.Gpu
{
    partial class GpuImageEffect<TToken>
    {
        /// <summary>
        /// For the built-in effects with a token and a dialog of their own (CurvesGpuEffect) that
        /// declare no constructor: as InternalPropertyBasedGpuImageEffect does for the property-based
        /// ones, the name and image come from the class's name (XyzGpuEffect takes the string
        /// "XyzEffect.Name" and the image "Icons.XyzEffect"), no submenu is set, and the effect is
        /// configurable, since its token is set through its dialog.
        /// </summary>
        private protected GpuImageEffect()
            : this(InternalPropertyBasedGpuImageEffect.GetConstructedType(typeof(GpuImageEffect<TToken>)))
        {
        }

        private GpuImageEffect(Type effectType)
            : base(
                PdnResources.GetString(InternalPropertyBasedGpuImageEffect.GetResourceStem(effectType) + ".Name"),
                UIImageResource.Get("Icons." + InternalPropertyBasedGpuImageEffect.GetResourceStem(effectType)).ImageResource.Reference,
                null!,
                GpuImageEffectOptionsFactory.Create() with { IsConfigurable = true })
        {
        }
    }
}
