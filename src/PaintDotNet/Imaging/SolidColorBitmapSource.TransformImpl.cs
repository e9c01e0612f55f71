namespace PaintDotNet.Imaging
{
    internal partial class SolidColorBitmapSource
    {
        private partial class TransformImpl<TPixel>
        {
            // The source this solid-colour transform stands for, held by a reference of its own.
            private IBitmapSource source;
        }
    }
}
