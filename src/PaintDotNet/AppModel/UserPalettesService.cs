/*
 * Palette view for one color context: the default and current palettes are built on first access
 * from PalettesService's colors, with each ColorBgra32 converted to ColorRgba128Float and the list
 * paired with this service's context. Each palette is built once and cached, so later changes to
 * the global current palette are not seen by an existing instance. The context obtained at
 * construction is released on dispose.
 */
using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using System.Collections.Generic;

namespace PaintDotNet.AppModel;

internal sealed class UserPalettesService
    : Disposable,
    IUserPalettesService
{
    private IColorContext palettesColorContext;

    private IManagedColorList? defaultPalette;

    private IReadOnlyList<ColorBgra32>? currentPaletteColors;
    private IManagedColorList? currentPalette;

    public UserPalettesService(IColorContext palettesColorContext)
    {
        // The context from CreateRef is the one Dispose frees; the object passed in stays the
        // caller's to manage.
        this.palettesColorContext = palettesColorContext.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.palettesColorContext, disposing);

        base.Dispose(disposing);
    }

    public IColorContext ColorContext => this.palettesColorContext;

    public IManagedColorList Default =>
        (this.defaultPalette ??= this.CreatePalette(PalettesService.Instance.DefaultPalette));

    public IManagedColorList Current =>
        (this.currentPalette ??= this.CreatePalette(this.GetCurrentPaletteColors()));

    private IReadOnlyList<ColorBgra32> GetCurrentPaletteColors()
    {
        // Cached separately from currentPalette, so the raw colors are fetched from
        // PalettesService only once.
        return this.currentPaletteColors ??= PalettesService.Instance.GetCurrentPalette();
    }

    /// <summary>
    /// Converts every stored color to ColorRgba128Float and tags the resulting list with the
    /// palettes color context.
    /// </summary>
    private IManagedColorList CreatePalette(IReadOnlyList<ColorBgra32> internalColors)
    {
        return new ManagedColorList(
            internalColors.SelectRO(c => (ColorRgba128Float)c),
            this.palettesColorContext);
    }
}
