using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Provides extension methods to <see cref="IEffectEnvironment"/>;
    /// </summary>
    public static partial class EffectEnvironmentExtensions
    {
        /// <summary>
        /// Uses the document's own pixel format, so the bitmap comes back in the same format the
        /// document stores.
        /// </summary>
        internal static IEffectInputBitmap GetSourceBitmap(this IEffectEnvironment environment)
        {
            return environment.GetSourceBitmap(environment.Document.PixelFormat);
        }

        /// <summary>
        /// Gets the current source bitmap for this layer, which may never change.
        /// </summary>
        public static IEffectInputBitmap GetSourceBitmap(
            this IEffectEnvironment environment,
            in PixelFormat pixelFormat)
        {
            Validate.IsNotNull(environment);

            // The bitmap always comes from the layer at SourceLayerIndex. An index outside Layers
            // fails in the Layers indexer, not here.
            return environment.Document.Layers[environment.SourceLayerIndex].GetBitmap(in pixelFormat);
        }

        /// <summary>
        /// Gets the current source bitmap for this layer, which may never change. The returned bitmap
        /// is in <see cref="PixelFormats.Bgra32"/> format.
        /// </summary>
        public static IEffectInputBitmap<ColorBgra32> GetSourceBitmapBgra32(this IEffectEnvironment environment)
        {
            // The pixel type argument fixes the format, so callers get typed ColorBgra32 pixels
            // and pass no format themselves.
            return environment.GetSourceBitmap<ColorBgra32>();
        }

        /// <summary>
        /// Nothing is validated here, unlike the public overload. Callers must pass a non-null
        /// environment whose SourceLayerIndex lies within Layers.
        /// </summary>
        internal static IBitmapSource GetSourceBitmapInternalNoAddRef(this IEffectEnvironment environment)
        {
            return environment.Document.Layers[environment.SourceLayerIndex].GetBitmapInternalNoAddRef();
        }

#pragma warning disable IDE0060 // Remove unused parameter
        /// <summary>
        /// Creates a clone of the provided <see cref="IEffectEnvironment"/> that has new user colors.
        /// </summary>
        /// <param name="environment">The environment to operate on. This environment is not modified.</param>
        /// <param name="newPrimaryColor">The new <see cref="IEffectEnvironment.PrimaryColor"/> value.</param>
        /// <param name="newSecondaryColor">The new <see cref="IEffectEnvironment.SecondaryColor"/> value.</param>
        /// <remarks>
        /// The cloned <see cref="IEffectEnvironment"/> is wrapped using <see cref="ObjectRefExtensions.AddRef(IObjectRef)"/>, and it is reccommended that you call
        /// <see cref="IObjectRef.Release"/> when you are done with it.
        /// </remarks>
        [Obsolete("Use the extension method overload that takes IEffectEnvironment2", true)]
        public static IEffectEnvironment CloneWithNewUserColors(IEffectEnvironment environment, ColorBgra32 newPrimaryColor, ColorBgra32 newSecondaryColor)
        {
            // This method is marked obsolete as an error, so only already-compiled callers can
            // still reach it. The null check runs before CastOrCreateRef touches the environment.
            Validate.IsNotNull(environment);

            // The handle only has to live for the call below. It is disposed once the clone has
            // been returned from it, whether or not that call throws.
            using (RefHandle<IEffectEnvironment2> environment2 = environment.CastOrCreateRef<IEffectEnvironment2>())
            {
                // The 32-bit colours are widened to float and tagged with the document's colour
                // context, so the clone reads them in the document's colour space.
                return EffectEnvironment2Extensions.CloneWithNewUserColors(
                    environment2.Ref,
                    ManagedColor.Create((ColorRgba128Float)newPrimaryColor, environment.Document.ColorContext),
                    ManagedColor.Create((ColorRgba128Float)newSecondaryColor, environment.Document.ColorContext));
            }
        }

        /// <summary>
        /// Creates a clone of the provided <see cref="IEffectEnvironment"/> that has a new brush radius.
        /// </summary>
        /// <param name="environment">The environment to operate on. This environment is not modified.</param>
        /// <param name="newBrushSize">The new <see cref="IEffectEnvironment.BrushSize"/> value.</param>
        /// <remarks>
        /// The cloned <see cref="IEffectEnvironment"/> is wrapped using <see cref="ObjectRefExtensions.AddRef(IObjectRef)"/>, and it is reccommended that you call
        /// <see cref="IObjectRef.Release"/> when you are done with it.
        /// </remarks>
        [Obsolete("Use the extension method overload that takes IEffectEnvironment2", true)]
        public static IEffectEnvironment CloneWithNewBrushSize(IEffectEnvironment environment, float newBrushSize)
        {
            // Checked before CastOrCreateRef so a null environment is rejected up front.
            Validate.IsNotNull(environment);

            using (RefHandle<IEffectEnvironment2> environment2 = environment.CastOrCreateRef<IEffectEnvironment2>())
            {
                // The brush size is passed through unchanged, with no range check at this level.
                return EffectEnvironment2Extensions.CloneWithNewBrushSize(environment2.Ref, newBrushSize);
            }
        }

        /// <summary>
        /// Creates a clone of the provided <see cref="IEffectEnvironment"/> that has a new source bitmap.
        /// </summary>
        /// <param name="environment">The environment to operate on. This environment is not modified.</param>
        /// <param name="newSourceBitmap">The new source bitmap.</param>
        /// <remarks>
        /// The cloned <see cref="IEffectEnvironment"/> is wrapped using <see cref="ObjectRefExtensions.AddRef(IObjectRef)"/>, and it is reccommended that you call
        /// <see cref="IObjectRef.Release"/> when you are done with it.
        /// </remarks>
        [Obsolete("Use the extension method overload that takes IEffectEnvironment2", true)]
        public static IEffectEnvironment CloneWithNewSource(
            IEffectEnvironment environment,
            IBitmapSource newSourceBitmap)
        {
            // Checked before CastOrCreateRef so a null environment is rejected up front.
            Validate.IsNotNull(environment);

            using (RefHandle<IEffectEnvironment2> environment2 = environment.CastOrCreateRef<IEffectEnvironment2>())
            {
                // The new source bitmap is passed through without a null check here.
                return EffectEnvironment2Extensions.CloneWithNewSource(environment2.Ref, newSourceBitmap);
            }
        }

        /// <summary>
        /// Creates a clone of the provided <see cref="IEffectEnvironment"/> that has an "alias" selection.
        /// This means that all selection state is cloned from the original, which may not be what you want.
        /// For example, you may want just a shallow copy of rectangle that this selection represents, and
        /// modifications to the rectangle in the cloned copy may not be permitted. <em>No Validation is 
        /// performed on the incoming selection!</em> This function is strictly for use by the PDN runtime.
        /// </summary>
        /// <param name="environment">The <see cref="IEffectEnvironment"/> to operate on. This value is not modified, unless an exception is thrown..</param>
        /// <remarks>
        /// The cloned <see cref="IEffectEnvironment"/> is wrapped using <see cref="ObjectRefExtensions.AddRef(IObjectRef)"/>, and it is reccommended that you call
        /// <see cref="IObjectRef.Release"/> when you are done with it.
        /// </remarks>
        [Obsolete("Use the extension method overload that takes IEffectEnvironment2", true)]
        public static IEffectEnvironment CloneWithAliasedSelection(IEffectEnvironment environment)
        {
            // Checked before CastOrCreateRef so a null environment is rejected up front.
            Validate.IsNotNull(environment);

            using (RefHandle<IEffectEnvironment2> environment2 = environment.CastOrCreateRef<IEffectEnvironment2>())
            {
                return EffectEnvironment2Extensions.CloneWithAliasedSelection(environment2.Ref);
            }
        }
#pragma warning restore IDE0060 // Remove unused parameter
    }
}
