namespace PaintDotNet.Imaging
{
    internal sealed partial class NearestNeighborScaler<TPixel>
    {
        // The source, held by a reference of its own, and its size when the scaler was made.
        private IBitmapSource<TPixel> source;
        private readonly int sourceWidth;
        private readonly int sourceHeight;
    }
}
