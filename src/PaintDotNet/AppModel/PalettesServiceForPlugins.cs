/*
 * Exposes the app's palettes to plugins as ColorBgra lists, converting each color from the shared
 * palettes service whenever a property is read.
 */
using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;

namespace PaintDotNet.AppModel;

internal sealed class PalettesServiceForPlugins
    : IPalettesService
    , IInternalImpl
{
    public PalettesServiceForPlugins()
    {
    }

    [Obsolete]
    public IReadOnlyList<ColorBgra> DefaultPalette => PalettesService.Instance.DefaultPalette.SelectRO(c => (ColorBgra)c);

    [Obsolete]
    public IReadOnlyList<ColorBgra> CurrentPalette => PalettesService.Instance.GetCurrentPalette().SelectRO(c => (ColorBgra)c);

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
