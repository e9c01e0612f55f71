/*
 * Factory that returns a new UserPalettesService bound to the given color context on every call.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.AppModel;

internal sealed class UserPalettesServiceFactory
    : IUserPalettesServiceFactory
{
    public IUserPalettesService Create(IColorContext colorContext)
    {
        return new UserPalettesService(colorContext);
    }
}
