using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Represents a transform node that blends the outputs of two graphs.
    /// </summary>
    [NativeInterfaceID("63ac0b32-ba44-450f-8806-7f4ca1ff2f1b")]
    public interface IBlendTransform
        : IConcreteTransform
    {
        /// <summary>
        /// One description applies to every input this node blends.
        /// </summary>
        BlendDescription Description { get; set; }
    }
}
