using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;

namespace PaintDotNet.DirectWrite;

internal unsafe partial class DWriteFontCollection
{
    /// <summary>
    /// Returns the index of the family with the given name, or -1 when the collection has no such
    /// family.
    /// </summary>
    public int IndexOfFamilyName(string familyName)
    {
        Validate.IsNotNull(familyName, nameof(familyName));

        using var self = AcquireSelfHandle();

        uint index = 0;
        BOOL exists = false;
        fixed (char* pFamilyName = familyName)
        {
            self.pDWriteFontCollection->FindFamilyName(pFamilyName, &index, &exists).ThrowOnError();
        }

        return exists ? (int)index : -1;
    }

    /// <summary>
    /// fontFace must come from a font in this collection; otherwise the native call fails and
    /// ThrowOnError throws. The returned font is new on each call and owned by the caller.
    /// </summary>
    public IFont GetFontFromFontFace(IFontFace fontFace)
    {
        Validate.IsNotNull(fontFace, nameof(fontFace));

        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontFace> spFontFace = default;
        ComObject.GetIUnknown(fontFace, spFontFace.GetAddressOf()).ThrowOnError();

        using ComPtr<IDWriteFont> spFont = default;
        self.pDWriteFontCollection->GetFontFromFontFace(spFontFace.Get(), spFont.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IFont>(spFont).NotNull();
    }
}
