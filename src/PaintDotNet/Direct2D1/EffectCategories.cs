using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Effect "Category" constants.
    /// </summary>
    public static class EffectCategories
    {
        /// <summary>
        /// Filled from the graphics system's own category strings, taken from a built-in effect in
        /// each group. Only Hlsl is a fixed literal.
        /// </summary>
        private static readonly string analysis;
        private static readonly string color;
        private static readonly string composite;
        private static readonly string filter;
        private const string hlsl = "HLSL";
        private static readonly string photo;
        private static readonly string source;
        private static readonly string stylize;
        private static readonly string transform;
        private static readonly string transparency;

        /// <summary>
        /// A category of effects for analyzing specified images.
        /// </summary>
        public static string Analysis => analysis;

        /// <summary>
        /// A category of effects for mapping image colors between color spaces or specifying a color.
        /// </summary>
        public static string Color => color;

        /// <summary>
        /// A category of effects for compositing multiple images together.
        /// </summary>
        public static string Composite => composite;

        /// <summary>
        /// A category of effects for removing and enhancing image artifacts.
        /// </summary>
        public static string Filter => filter;

        /// <summary>
        /// A category of effects that are written in High Level Shader Language (HLSL).
        /// </summary>
        public static string Hlsl => hlsl;

        /// <summary>
        /// A category of effects for reproducing and correcting specified photos.
        /// </summary>
        public static string Photo => photo;

        /// <summary>
        /// A category of effects for loading source images.
        /// </summary>
        public static string Source => source;

        /// <summary>
        /// A category of effects for creating artistic changes in an image.
        /// </summary>
        public static string Stylize => stylize;

        /// <summary>
        /// A category of effects for transforming the geometry of an image.
        /// </summary>
        public static string Transform => transform;

        /// <summary>
        /// A category of effects for modifying transparency of an image.
        /// </summary>
        public static string Transparency => transparency;

        /// <summary>
        /// Asks Direct2D for the Category property of one known effect per group. The result is
        /// then the exact string the system uses for that category.
        /// </summary>
        static EffectCategories()
        {
            using var ev = Systrace.BeginEvent(nameof(EffectCategories));

            // The rented factory goes back to the pool after all lookups. An exception here leaves
            // it unreturned, and the type fails to initialize.
            var factory = Direct2DFactory.Rent();
            analysis = GetCategory(factory, DeviceEffectIDs.Histogram);
            color = GetCategory(factory, DeviceEffectIDs.ColorManagement);
            composite = GetCategory(factory, DeviceEffectIDs.AlphaMask);
            filter = GetCategory(factory, DeviceEffectIDs.ConvolveMatrix);
            photo = GetCategory(factory, DeviceEffectIDs.Contrast);
            source = GetCategory(factory, DeviceEffectIDs.BitmapSource);
            stylize = GetCategory(factory, DeviceEffectIDs.Emboss);
            transform = GetCategory(factory, DeviceEffectIDs.AffineTransform2D);
            transparency = GetCategory(factory, DeviceEffectIDs.Opacity);
            Direct2DFactory.Return(factory);
        }

        private static string GetCategory(IDirect2DFactory factory, DeviceEffectID effectID)
        {
            // The effect properties object is released after the string is read.
            using var effectProps = factory.GetEffectProperties(effectID);
            return effectProps.GetValueString(DeviceEffectProperty.Category);
        }
    }
}
