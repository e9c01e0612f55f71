using System.ComponentModel.Design;
using System.Linq;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Provides interoperability with GDI.
    /// </summary>
    [NativeInterfaceID("1edd9491-9853-4299-898f-6432983b6f3a")]
    public interface IDirectWriteGdiInterop
        : IDirectWriteObject
    {
        /// <summary>
        /// Creates a native font from a GDI font face name.
        /// </summary>
        /// <param name="gdiFontFaceName">The GDI face name.</param>
        /// <returns>
        /// The native font implementation corresponding to <paramref name="gdiFontFaceName"/>.
        /// </returns>
        IFont CreateFontFromGdiFontFaceName(string gdiFontFaceName);
    }
}
