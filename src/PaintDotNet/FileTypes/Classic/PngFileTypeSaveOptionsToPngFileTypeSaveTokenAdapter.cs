/*
 * Exposes a modern PngFileType.SaveOptions object as a classic SaveConfigToken and
 * IPngFileTypeSaveToken. Each property reads and writes straight through to SaveOptions, so
 * setting BitDepth, for example, changes SaveOptions.PixelFormat on that options object.
 */
using System;

namespace PaintDotNet.FileTypes.Classic
{
    internal sealed class PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter
        : SaveConfigToken,
        PaintDotNet.IPngFileTypeSaveToken
    {
        /// <summary>
        /// Stores the given options without copying, so the caller and this token share one options
        /// object.
        /// </summary>
        public PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter(PngFileType.SaveOptions saveOptions)
        {
            this.SaveOptions = saveOptions;
        }

        private PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter(PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter copyMe)
            : base(copyMe)
        {
            // A clone gets its own copy of the options, so edits made through a clone don't reach
            // the original token.
            this.SaveOptions = copyMe.SaveOptions.CloneT();
        }

        public PngFileType.SaveOptions SaveOptions
        {
            get;
        }

        public PngBitDepth BitDepth
        {
            get => this.SaveOptions.PixelFormat;
            set => this.SaveOptions.PixelFormat = value;
        }

        public PngQuantizationAlgorithm QuantizationAlgorithm
        {
            get => this.SaveOptions.QuantizationAlgorithm;
            set => this.SaveOptions.QuantizationAlgorithm = value;
        }

        public int DitherLevel
        {
            get => this.SaveOptions.DitherLevel;
            set => this.SaveOptions.DitherLevel = value;
        }

        public byte AlphaThreshold
        {
            get => this.SaveOptions.AlphaThreshold;
            set => this.SaveOptions.AlphaThreshold = value;
        }

        public bool Interlaced
        {
            get => this.SaveOptions.Interlaced;
            set => this.SaveOptions.Interlaced = value;
        }

        public override object Clone()
        {
            return new PngFileTypeSaveOptionsToPngFileTypeSaveTokenAdapter(this);
        }

        void IInternalImpl.InternalImplementationOnly()
        {
            throw new NotImplementedException();
        }
    }
}
