/*
 * Declares a native-backed color context that reports its ColorContextType, with the Exif color
 * space and profile interfaces marked as its preferred derived forms.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("3c613a02-34b2-44ea-9a7c-45aea9c6fd6d")]
[SpeciatedInterface(typeof(IExifColorSpaceColorContext), typeof(IProfileColorContext))]
[PreferDerivedInterface(typeof(IExifColorSpaceColorContext))]
[PreferDerivedInterface(typeof(IProfileColorContext))]
public interface IColorContext
    : IObjectRef
{
    ColorContextType Type { get; }
}
