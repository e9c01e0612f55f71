using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;

#nullable enable

namespace PaintDotNet.AppModel;

/// <summary>
/// The user's palettes as the older plugins read them, in ColorBgra; newer plugins use
/// <see cref="IUserPalettesService"/>, which gives them in a colour context.
/// </summary>
public interface IPalettesService
{
    [Obsolete("Use IUserPalettesService")]
    IReadOnlyList<ColorBgra> DefaultPalette { get; }

    [Obsolete("Use IUserPalettesService")]
    IReadOnlyList<ColorBgra> CurrentPalette { get; }
}
