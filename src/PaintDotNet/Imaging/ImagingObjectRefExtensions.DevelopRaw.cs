namespace PaintDotNet.Imaging;

// The typed CreateRef of the decoder interfaces the factory's own wrappers hold (the raw developer
// and the frame chain reader), in the form of the other overloads of this class.
public static partial class ImagingObjectRefExtensions
{
    public static IDevelopRaw CreateRef(this IDevelopRaw objectRef)
    {
        return (IDevelopRaw)objectRef.CreateRef(typeof(IDevelopRaw));
    }

    public static IBitmapFrameChainReader CreateRef(this IBitmapFrameChainReader objectRef)
    {
        return (IBitmapFrameChainReader)objectRef.CreateRef(typeof(IBitmapFrameChainReader));
    }
}
