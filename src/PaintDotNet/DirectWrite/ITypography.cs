/*
 * An ordered list of OpenType font features that ITextLayout.SetTypography applies to a range,
 * appended with AddFontFeature and read back by indexes 0 to FontFeatureCount - 1.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite;

[NativeInterface<IDWriteTypography>]
public partial interface ITypography
    : IObjectRef
{
    int FontFeatureCount { get; }

    void AddFontFeature(FontFeature fontFeature);

    FontFeature GetFontFeature(int index);
}
