using PaintDotNet.Imaging;

namespace PaintDotNet.Clipboard
{
    internal sealed partial class MaskedBitmap
    {
        /// <summary>
        /// The colour profile of the bitmap (kept through serialization as its bytes), or null
        /// when it has none; the caller owns the returned reference.
        /// </summary>
        public IColorProfile? GetColorProfile()
        {
            this.VerifyNotDisposed();
            return this.colorProfile?.CreateRef<IColorProfile>();
        }
    }
}
