using PaintDotNet.Imaging;

#nullable enable

namespace PaintDotNet.AppModel;

/// <summary>
/// The user's palettes, given in one colour context: the default palette and the one currently
/// chosen.
/// </summary>
public interface IUserPalettesService
{
    IColorContext ColorContext { get; }

    IManagedColorList Default { get; }

    IManagedColorList Current { get; }
}

/// <summary>
/// Makes a palettes service whose colours are given in the colour context passed to Create; the
/// caller disposes what it returns.
/// </summary>
internal interface IUserPalettesServiceFactory
{
    IUserPalettesService Create(IColorContext colorContext);
}
