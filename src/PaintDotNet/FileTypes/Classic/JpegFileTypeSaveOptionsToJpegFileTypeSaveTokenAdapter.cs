/*
 * Classic JPEG save token backed by a modern JPEG SaveOptions object. Quality and YCrCbSubsampling
 * read and write that object directly, so setting them changes the options the saver later
 * receives. Clone copies the base token state and clones the options, giving the copy independent
 * settings.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Classic
{
    internal sealed class JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter
        : SaveConfigToken,
          PaintDotNet.IJpegFileTypeSaveToken
    {
        /// <summary>
        /// The options object is stored by reference, not copied.
        /// </summary>
        public JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter(JpegFileType.SaveOptions saveOptions)
        {
            this.SaveOptions = saveOptions;
        }

        private JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter(JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter copyMe)
            : base(copyMe)
        {
            this.SaveOptions = copyMe.SaveOptions.CloneT();
        }

        public JpegFileType.SaveOptions SaveOptions { get; }

        public int Quality
        {
            get => this.SaveOptions.Quality;
            set => this.SaveOptions.Quality = value;
        }

        public JpegYCrCbSubsamplingOption YCrCbSubsampling
        {
            get => this.SaveOptions.YCrCbSubsampling;
            set => this.SaveOptions.YCrCbSubsampling = value;
        }

        public override object Clone()
        {
            return new JpegFileTypeSaveOptionsToJpegFileTypeSaveTokenAdapter(this);
        }
    }
}
