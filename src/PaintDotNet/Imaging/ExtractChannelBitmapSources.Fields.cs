using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class ExtractAlphaChannelBgra32BitmapSource
    {
        private IBitmapSource<ColorBgra32> source;

        /// <summary>
        /// The alpha of each pixel of <paramref name="source"/>, of its size; takes a reference of
        /// its own to the source.
        /// </summary>
        public ExtractAlphaChannelBgra32BitmapSource(IBitmapSource<ColorBgra32> source)
            : base(source.Size)
        {
            this.source = source.CreateRefT();
        }
    }

    internal sealed partial class ExtractAlphaFromRgba128Float
    {
        private IBitmapSource<ColorRgba128Float> source;

        /// <summary>
        /// The alpha of each pixel of <paramref name="source"/> as a grey value, of its size; takes
        /// a reference of its own to the source.
        /// </summary>
        public ExtractAlphaFromRgba128Float(IBitmapSource<ColorRgba128Float> source)
            : base(source.Size)
        {
            this.source = source.CreateRefT();
        }
    }

    internal sealed partial class ExtractChannelBgra32BitmapSource
    {
        private IBitmapSource<ColorBgra32> source;

        /// <summary>The byte of each 32-bit pixel that is read: 0 to 3 (B, G, R, A).</summary>
        private readonly int channel;

        /// <summary>
        /// One channel of each pixel of <paramref name="source"/> as a grey value, of its size;
        /// takes a reference of its own to the source.
        /// </summary>
        public ExtractChannelBgra32BitmapSource(IBitmapSource<ColorBgra32> source, int channel)
            : base(source.Size)
        {
            this.source = source.CreateRefT();
            this.channel = channel;
        }
    }
}
