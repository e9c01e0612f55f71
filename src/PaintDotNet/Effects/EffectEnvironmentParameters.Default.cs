using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// The environment a first-generation effect holds before Initialize gives it the real one:
    /// black primary and white secondary colors, a brush size of 2, and no document or selection
    /// yet.
    /// </summary>
    internal static class EffectEnvironmentParameters
    {
        /// <summary>
        /// A new instance on each call, because the effect disposes the environment it replaces.
        /// </summary>
        public static IEffectEnvironment DefaultParameters => new DefaultEnvironment();

        private sealed class DefaultEnvironment
            : RefTrackedObject,
              IEffectEnvironment
        {
            public DefaultEnvironment()
            {
                GC.SuppressFinalize(this);
            }

            public IEffectDocumentInfo Document => throw new InvalidOperationException("The effect has no document until it is initialized");

            public int SourceLayerIndex => 0;

            public IEffectSelectionInfo Selection => throw new InvalidOperationException("The effect has no selection until it is initialized");

            ColorBgra32 IEffectEnvironment.PrimaryColor => ColorBgra32.FromBgra(0, 0, 0, 255);

            ColorBgra32 IEffectEnvironment.SecondaryColor => ColorBgra32.FromBgra(255, 255, 255, 255);

            public float BrushSize => 2.0f;

            void IInternalImpl.InternalImplementationOnly()
            {
            }
        }
    }
}
