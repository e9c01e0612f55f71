/*
 * Base for resources that build bitmap sources on request, and checks that each result has exactly
 * the requested size.
 */
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract class BitmapSourceResource<TPixel> : DependencyResource
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public IBitmapSource<TPixel> CreateSource(SizeInt32 size)
        {
            // Access is checked before the subclass runs.
            VerifyAccess();

            IBitmapSource<TPixel> result = OnCreateSource(size);

            // A subclass that returns a source of any other size is treated as an internal error,
            // so callers can rely on the size.
            if (result.Size != size)
            {
                throw new InternalErrorException($"Created renderer's size ({result.Size}) does not match requested size ({size})");
            }

            return result;
        }

        protected abstract IBitmapSource<TPixel> OnCreateSource(SizeInt32 size);
    }
}
