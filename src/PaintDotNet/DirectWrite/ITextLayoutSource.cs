using PaintDotNet.ObjectModel;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Describes a text layout (text, format and layout box): its CreateResource makes an
    /// <see cref="ITextLayout"/>, which a drawing context looks up in its resource cache before
    /// laying the text out again.
    /// </summary>
    public interface ITextLayoutSource
        : IResourceSource
    {
    }
}
