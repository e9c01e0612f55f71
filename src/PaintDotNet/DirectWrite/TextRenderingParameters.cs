/*
 * Mutable value that holds the seven settings of a text rendering parameters object so they can be
 * compared, hashed and used as a dictionary key. It can be built from loose values or copied from
 * an existing ITextRenderingParameters. Get returns the object for these settings from the shared
 * TextRenderingParametersCache. Create is the path that cache takes to build a new object through
 * the DirectWrite factory. Equality and hashing cover all seven fields.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite
{
    internal struct TextRenderingParameters
        : IEquatable<TextRenderingParameters>
    {
        private float gamma;
        public float Gamma
        {
            // Getters are readonly, so reading a property on an in parameter or a readonly field
            // needs no defensive copy; setters change only this copy of the struct.
            readonly get => this.gamma;
            set => this.gamma = value;
        }

        private float enhancedContrast;
        public float EnhancedContrast
        {
            readonly get => this.enhancedContrast;
            set => this.enhancedContrast = value;
        }

        private float grayscaleEnhancedContrast;
        public float GrayscaleEnhancedContrast
        {
            readonly get => this.grayscaleEnhancedContrast;
            set => this.grayscaleEnhancedContrast = value;
        }

        private float clearTypeLevel;
        public float ClearTypeLevel
        {
            readonly get => this.clearTypeLevel;
            set => this.clearTypeLevel = value;
        }

        private PixelGeometry pixelGeometry;
        public PixelGeometry PixelGeometry
        {
            readonly get => this.pixelGeometry;
            set => this.pixelGeometry = value;
        }

        private TextRenderingMode renderingMode;
        public TextRenderingMode RenderingMode
        {
            readonly get => this.renderingMode;
            set => this.renderingMode = value;
        }

        private GridFitMode gridFitMode;
        public GridFitMode GridFitMode
        {
            readonly get => this.gridFitMode;
            set => this.gridFitMode = value;
        }

        public TextRenderingParameters(
            float gamma,
            float enhancedContrast,
            float grayscaleEnhancedContrast,
            float clearTypeLevel,
            PixelGeometry pixelGeometry,
            TextRenderingMode renderingMode,
            GridFitMode gridFitMode)
        {
            this.gamma = gamma;
            this.enhancedContrast = enhancedContrast;
            this.grayscaleEnhancedContrast = grayscaleEnhancedContrast;
            this.clearTypeLevel = clearTypeLevel;
            this.pixelGeometry = pixelGeometry;
            this.renderingMode = renderingMode;
            this.gridFitMode = gridFitMode;
        }

        /// <summary>
        /// Reads all seven properties from the interface object so its settings can be looked up or
        /// changed as a plain value; a null argument fails at the first property read.
        /// </summary>
        public TextRenderingParameters(ITextRenderingParameters parameters)
            : this(
                  parameters.Gamma,
                  parameters.EnhancedContrast,
                  parameters.GrayscaleEnhancedContrast,
                  parameters.ClearTypeLevel,
                  parameters.PixelGeometry,
                  parameters.RenderingMode,
                  parameters.GridFitMode)
        {
        }

        /// <summary>
        /// Looks up the object for these settings through TextRenderingParametersCache.Instance,
        /// passing this value by reference rather than copying it.
        /// </summary>
        public ITextRenderingParameters Get() => TextRenderingParametersCache.Instance.Get(in this);

        /// <summary>
        /// Always asks the factory for a new custom object, with the arguments in the same order as
        /// the fields; reuse comes only through the cache.
        /// </summary>
        internal ITextRenderingParameters Create(IDirectWriteFactory factory)
        {
            return factory.CreateCustomTextRenderingParameters(
                this.gamma,
                this.enhancedContrast,
                this.grayscaleEnhancedContrast,
                this.clearTypeLevel,
                this.pixelGeometry,
                this.renderingMode,
                this.gridFitMode);
        }

        public readonly bool Equals(TextRenderingParameters other) => Equals(in other);

        [OverloadResolutionPriority(1)]
        public readonly bool Equals(in TextRenderingParameters other)
        {
            // float.Equals treats two NaN values as equal, while the == operator below compares
            // the floats with == and does not, so a NaN setting makes Equals and == disagree.
            return this.gamma.Equals(other.gamma)
                && this.enhancedContrast.Equals(other.enhancedContrast)
                && this.grayscaleEnhancedContrast.Equals(other.grayscaleEnhancedContrast)
                && this.clearTypeLevel.Equals(other.clearTypeLevel)
                && this.pixelGeometry == other.pixelGeometry
                && this.renderingMode == other.renderingMode
                && this.gridFitMode == other.gridFitMode;
        }

        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(in TextRenderingParameters a, in TextRenderingParameters b)
        {
            return a.gamma == b.gamma
                && a.enhancedContrast == b.enhancedContrast
                && a.grayscaleEnhancedContrast == b.grayscaleEnhancedContrast
                && a.clearTypeLevel == b.clearTypeLevel
                && a.pixelGeometry == b.pixelGeometry
                && a.renderingMode == b.renderingMode
                && a.gridFitMode == b.gridFitMode;
        }

        public static bool operator !=(in TextRenderingParameters a, in TextRenderingParameters b) => !(a == b);

        public override readonly int GetHashCode()
        {
            // Enum fields contribute their underlying integer directly; float fields contribute
            // their own hash codes.
            return HashCodeUtil.CombineHashCodes(
                this.gamma.GetHashCode(),
                this.enhancedContrast.GetHashCode(),
                this.grayscaleEnhancedContrast.GetHashCode(),
                this.clearTypeLevel.GetHashCode(),
                (int)this.pixelGeometry,
                (int)this.renderingMode,
                (int)this.gridFitMode);
        }
    }
}
