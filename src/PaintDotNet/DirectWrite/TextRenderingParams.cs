/*
 * Proxy over a text rendering params object. Every constructor chain ends at the private
 * constructor, which wraps the created object with the SkipKernel and SkipUser options. The public
 * constructors use DirectWriteFactory0.Instance, and each has an internal twin that takes an
 * explicit factory. The factory-only path asks for default params through
 * CreateTextRenderingParams. The property-based and value-based paths both end in
 * CreateCustomTextRenderingParams.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;

namespace PaintDotNet.DirectWrite
{
#pragma warning disable CA1720 // "Parameter name contains type name". on PixelGeometry, which would be confusing to avoid

    /// <summary>
    /// Determines rendering mode for text.
    /// </summary>
    [SuppressMessage("Design", "CA1050:Declare types in namespaces", Justification = "Intentional")]
    internal sealed class TextRenderingParams
        : TextRenderingParamsProxy
    {
        /// <summary>
        /// A call with no arguments binds here rather than to the all-optional constructor, because
        /// C# prefers an overload that needs no default values filled in. The result is the
        /// factory's default params, not the custom values 1.8, 0.5 and 0.5.
        /// </summary>
        public TextRenderingParams()
            : this(DirectWriteFactory0.Instance)
        {
        }

        /// <summary>
        /// A call with only a factory likewise binds here rather than to the internal all-optional
        /// overload.
        /// </summary>
        internal TextRenderingParams(
            IDirectWriteFactory factory)
            : this(factory.CreateTextRenderingParams())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextRenderingParams"/> class.
        /// </summary>
        /// <param name="props">The props.</param>
        public TextRenderingParams(TextRenderingProperties props)
            : this(DirectWriteFactory0.Instance, props)
        {
        }

        /// <summary>
        /// Unpacks the properties in the order gamma, enhanced contrast, ClearType level, pixel
        /// geometry and rendering mode, and routes them into the custom-params constructor.
        /// </summary>
        internal TextRenderingParams(
            IDirectWriteFactory factory,
            TextRenderingProperties props)
            : this(factory,
                  props.Gamma,
                  props.EnhancedContrast,
                  props.ClearTypeLevel,
                  props.PixelGeometry,
                  props.RenderingMode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextRenderingParams"/> class.
        /// </summary>
        public TextRenderingParams(
            float gamma = 1.8f,
            float enhancedContrast = 0.5f,
            float clearTypeLevel = 0.5f,
            PixelGeometry pixelGeometry = PixelGeometry.RGB,
            TextRenderingMode renderingMode = TextRenderingMode.Default)
            : this(
                DirectWriteFactory0.Instance,
                gamma,
                enhancedContrast,
                clearTypeLevel,
                pixelGeometry,
                renderingMode)
        {
        }

        /// <summary>
        /// The defaults apply only to the arguments a caller omits. The factory creates the params
        /// object while the arguments to the private constructor are evaluated.
        /// </summary>
        internal TextRenderingParams(
            IDirectWriteFactory factory,
            float gamma = 1.8f,
            float enhancedContrast = 0.5f,
            float clearTypeLevel = 0.5f,
            PixelGeometry pixelGeometry = PixelGeometry.RGB,
            TextRenderingMode renderingMode = TextRenderingMode.Default)
            : this(
                factory.CreateCustomTextRenderingParams(
                gamma,
                enhancedContrast,
                clearTypeLevel,
                pixelGeometry,
                renderingMode))
        {
        }

        /// <summary>
        /// Receives the object from either factory method and hands it to the base proxy, using the
        /// same options as SystemFonts.
        /// </summary>
        private TextRenderingParams(ITextRenderingParams objectRef)
            : base(objectRef, ObjectRefProxyOptions.SkipKernel | ObjectRefProxyOptions.SkipUser)
        {
        }
    }
}
