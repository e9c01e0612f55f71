using System.Collections.Generic;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Represents a resource that can be realized from an ICC profile.
    /// </summary>
    [NativeInterfaceID("1c4820bb-5771-4518-a581-2fe4dd0ec657")]
    public interface IColorContext
        : IResource
    {
        ColorSpace ColorSpace { get; }
        /// <summary>
        /// Returns the bytes of the ICC profile behind this context, as a read-only list.
        /// </summary>
        IReadOnlyList<byte> GetProfileBytes();
    }
}
