using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Linq;

namespace PaintDotNet.Effects
{
    public static class EffectEnvironment2Extensions
    {
        /// <inheritdoc cref="IEffectEnvironment2.Clone"/>
        internal static IEffectEnvironment2 Clone(this IEffectEnvironment2 environment)
        {
            // An environment that clones itself (the GPU effects') keeps its kind.
            if (environment is ICloneable cloneable)
            {
                return (IEffectEnvironment2)cloneable.Clone();
            }

            // The selection is copied, while the document is shared, because the constructor adds
            // its own reference to it.
            using var clonedSelectionInfo = EffectSelectionInfo.CreateFrom(environment.Selection);
            return new EffectEnvironment(environment.PrimaryColor, environment.SecondaryColor, environment.BrushSize, environment.Document, environment.SourceLayerIndex, clonedSelectionInfo);
        }

        /// <summary>
        /// Creates a clone of the specified <paramref name="environment"/> with new user-specified
        /// colors.
        /// </summary>
        /// <param name="environment">The environment to be cloned.</param>
        /// <param name="newPrimaryColor">
        /// The new primary color to be used in the clone of
        /// <paramref name="environment"/>.
        /// </param>
        /// <param name="newSecondaryColor">
        /// The new secondary color to be used in the clone of
        /// <paramref name="environment"/>.
        /// </param>
        /// <returns>
        /// A clone of <paramref name="environment"/> with <paramref name="newPrimaryColor"/>
        /// and <paramref name="newSecondaryColor"/>.
        /// </returns>
        public static IEffectEnvironment2 CloneWithNewUserColors(
            this IEffectEnvironment2 environment,
            ManagedColor newPrimaryColor,
            ManagedColor newSecondaryColor)
        {
            Validate.IsNotNull(environment);

            using var clonedSelectionInfo = EffectSelectionInfo.CreateFrom(environment.Selection);
            return new EffectEnvironment(newPrimaryColor, newSecondaryColor, environment.BrushSize, environment.Document, environment.SourceLayerIndex, clonedSelectionInfo);
        }

        /// <summary>
        /// Creates a clone of <paramref name="environment"/> with a new brush size.
        /// </summary>
        /// <param name="environment">The environment to be cloned.</param>
        /// <param name="newBrushSize">
        /// The new brush size to be used in the clone of
        /// <paramref name="environment"/>.
        /// </param>
        /// <returns>
        /// A clone of <paramref name="environment"/> with <paramref name="newBrushSize"/>.
        /// </returns>
        public static IEffectEnvironment2 CloneWithNewBrushSize(this IEffectEnvironment2 environment, float newBrushSize)
        {
            Validate.IsNotNull(environment);

            using var clonedSelectionInfo = EffectSelectionInfo.CreateFrom(environment.Selection);
            return new EffectEnvironment(environment.PrimaryColor, environment.SecondaryColor, newBrushSize, environment.Document, environment.SourceLayerIndex, clonedSelectionInfo);
        }

        public static IEffectEnvironment2 CloneWithNewSource(this IEffectEnvironment2 environment, IBitmapSource newSourceBitmap)
        {
            Validate
                .Begin()
                .IsNotNull(environment)
                .IsNotNull(newSourceBitmap)
                .Check();

            // The new source must match the canvas size exactly; no resampling is done.
            if (newSourceBitmap.Size != environment.Document.Size)
            {
                throw new ArgumentException("The size of the new source bitmap must match the environment's CanvasSize");
            }

            var sourceLayerIndex = environment.SourceLayerIndex;

            // Rebuilds the layer list with the source layer replaced by the new bitmap. Every
            // other entry gets a new reference, so every element of the list is owned here.
            var clonedLayerInfos = environment.Document.Layers
                .Select((layer, i) =>
                {
                    if (i == sourceLayerIndex)
                    {
                        IEffectLayerInfo replacementLayer = new EffectLayerInfo(
                            layer.Name,
                            layer.Visible,
                            layer.Opacity,
                            layer.BlendMode,
                            newSourceBitmap,
                            layer.ColorProfile,
                            layer.ColorProfileLinear);

                        return replacementLayer;
                    }
                    else
                    {
                        return layer.CreateRef();
                    }
                })
                .ToList();

            // The composite is passed without an added reference; the document constructor adds
            // one. The composite is not recomputed, so it still reflects the old source layer.
            using var clonedDocumentInfo =
                new EffectDocumentInfo(
                    environment.Document.Resolution,
                    environment.Document.Metadata,
                    environment.Document.ColorProfile,
                    environment.Document.ColorProfileLinear,
                    environment.Document.GetCompositeBitmapInternalNoAddRef(),
                    clonedLayerInfos);

            // We no longer need the original layers, since the clonedDocument
            // has recreated references to them.
            for (int i = 0, count = clonedLayerInfos.Count; i < count; ++i)
            {
                // Releases this method's references only after the document has taken its own.
                // Releasing them earlier could free a layer before the document referenced it.
                clonedLayerInfos[i].Dispose();
            }

            using var clonedSelectionInfo = EffectSelectionInfo.CreateFrom(environment.Selection);

            return new EffectEnvironment(
                environment.PrimaryColor,
                environment.SecondaryColor,
                environment.BrushSize,
                clonedDocumentInfo,
                environment.SourceLayerIndex,
                clonedSelectionInfo);
        }

        /// <summary>
        /// Creates a clone of <paramref name="environment"/> with an aliased selection.
        /// </summary>
        /// <param name="environment">The environment to be cloned.</param>
        public static IEffectEnvironment2 CloneWithAliasedSelection(this IEffectEnvironment2 environment)
        {
            Validate.IsNotNull(environment);

            // Passing false makes the new selection share the original's data instead of copying
            // it.
            using var aliasedSelection = EffectSelectionInfo.CreateFrom(environment.Selection, false);
            return new EffectEnvironment(
                environment.PrimaryColor,
                environment.SecondaryColor,
                environment.BrushSize,
                environment.Document,
                environment.SourceLayerIndex,
                aliasedSelection);
        }
    }
}
